/*
 * Standard popup data extended with two callbacks, one for evolution success and one for failure.
 */
using System;
using Ixdalor;
using ThriftDataModel;

public class CharacterUpgradePopupSceneModel : StandardPopupDataModel 
{
	public Action callbackCharacterEvolutionSuccess;
	public Action callbackCharacterEvolutionFailure;
}
