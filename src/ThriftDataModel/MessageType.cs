/*
 * Three message categories numbered from zero: mission, enemy and model.
 */
namespace ThriftDataModel {
	public enum MessageType {
		Mission = 0,
        Enemy = 1,
        Model = 2
    }
}
