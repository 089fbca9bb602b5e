/*
 * Empty SceneModel subclass that adds no fields, constructor or behavior.
 */
using UnityEngine;
using ThriftProtocol;
using ThriftDataModel;

public class MainMenuSceneModel : SceneModel { }
