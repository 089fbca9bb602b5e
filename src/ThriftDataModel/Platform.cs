/*
 * Platform codes starting at one, so zero matches no member.
 */
namespace ThriftDataModel {
	public enum Platform {
		Android = 1,
        iPhone = 2,
        OSX = 3,
    }
}
