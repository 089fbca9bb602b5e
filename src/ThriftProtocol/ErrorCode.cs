/*
 * Numbered error codes from zero through fourteen, each value set explicitly.
 */
using System;
namespace ThriftProtocol {
	public enum ErrorCode {
		/// <summary>
		/// None is zero, so an ErrorCode field left at its default reads as no error.
		/// </summary>
		None = 0,
        Deserialize = 1,
        Exception = 2,
        Communication = 3,
        OutOfSync = 4,
        Unknown = 5,
        API = 6,
        BinaryUpdate = 7,
        MaintenanceMessage = 8,
        UpdateDataModel = 9,
        NotEnoughEnergy = 10,
        SerializationFailed = 11,
        SessionExpired = 12,
        NetworkError = 13,
        BankError = 14,
    }
}
