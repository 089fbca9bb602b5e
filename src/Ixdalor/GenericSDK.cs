/*
 * Declares screen-corner positions and a production-versus-sandbox server choice as plain enums.
 */
using Facebook;
using Ixdalor;
using UnityEngine;
namespace Ixdalor {
    public enum Gravity {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
    public enum ServerEnvironment {
        Production,
        Sandbox
    }
}
