/// <summary>
/// Popup data holding a mission energon amount, set at construction.
/// </summary>
public class EnergonRechargePopupModel : StandardPopupDataModel
{
	public float MissionEnergon;

	public EnergonRechargePopupModel(float missionEnergon)
	{
		MissionEnergon = missionEnergon;
	}
}
