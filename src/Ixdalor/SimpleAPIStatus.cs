/*
 * Two-state outcome enum: value zero is success, value one is error.
 */
using Facebook;
using Ixdalor;
using UnityEngine;
namespace Ixdalor {
    public enum SimpleAPIStatus {
        SimpleAPIStatusSuccess,
        SimpleAPIStatusError
    }
}
