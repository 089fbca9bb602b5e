/*
 * Interface to register and unregister kill-particles callbacks.
 */
using UnityEngine;

public interface IKillParticles
{
	void KillParticlesRegister(KillParticlesDelegate func);
	void KillParticlesUnregister(KillParticlesDelegate func);
}
