/*
 * Static lookup that maps the three spark types to per-mission values read from the data model for
 * MissionManager's current mission.
 */
using UnityEngine;
using ThriftDataModel;

public class CollectibleValueManager : MonoBehaviour {

    public static int ValueForCollectibleType(CollectibleType type)
    {
        // Any type without a case keeps this value of 0.
        int value = 0;
        ThriftDataModel.Mission currentMission = Singleton<MissionManager>.Instance.missionDef;

        switch (type)
        {
            case CollectibleType.SparkBlue:
                value = Singleton<DataModelManager>.Instance.DataModel.BlueValueForMission(currentMission);
                break;
            case CollectibleType.SparkGreen:
                value = Singleton<DataModelManager>.Instance.DataModel.GreenValueForMission(currentMission);
                break;
            case CollectibleType.SparkRed:
                value = Singleton<DataModelManager>.Instance.DataModel.RedValueForMission(currentMission);
                break;
        }

        return value;
    }
}
