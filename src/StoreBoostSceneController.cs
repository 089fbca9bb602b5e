/*
 * Boost store scene controller that adds nothing to its generic scene controller base.
 */
using UnityEngine;
using Ixdalor;
using Quaternion = UnityEngine.Quaternion;
using ThriftDataModel;

public class StoreBoostSceneController : GameSceneController<StoreBoostSceneModel>
{
}
