/*
 * Plays hit effects by damage type. Every DamageGroup whose type matches picks one of its
 * VFXGroups at random, avoiding an immediate repeat when it has three or more. It then spawns each
 * listed particle system through ParticleFactory and attaches it to its node. The last pick is
 * stored per group.
 */
using UnityEngine;

using System.Linq;
using System.Collections.Generic;

public class DamageVFX : MonoBehaviour {

    [System.Serializable]
    public class VFX
    {
        public Transform attachNode;
        public ParticleSystem vfx;
    }

    [System.Serializable]
    public class VFXGroup
    {
        public VFX[] vfxList;
    }

    [System.Serializable]
    public class DamageGroup
    {
        public DamageType damageType;
        public VFXGroup[] vfxGroups;
        /// <summary>
        /// -1 means the group has never fired; otherwise it holds the index last chosen from
        /// vfxGroups.
        /// </summary>
        [HideInInspector]
        public int lastTriggered = -1;
    }

    public DamageGroup[] damageGroups;

    //====================================================================================

    public void TriggerDamageType(DamageType damageType)
    {
        // Groups need not be unique by type; every matching group triggers, each with its own
        // pick.
        foreach (var damageGroup in damageGroups)
        {
            if (damageGroup.damageType == damageType)
            {
                if (damageGroup.vfxGroups.Length == 0)
                {
                    continue;
                }

                var list = new List<int>();
                if (damageGroup.lastTriggered < 0)
                {
                    //first kill
                    list.AddRange(Enumerable.Range(0, damageGroup.vfxGroups.Length));
                }
                else if (damageGroup.vfxGroups.Length <= 2)
                {
                    // With one or two options, excluding the last one would leave one or zero
                    // choices, so all are allowed and repeats can happen.
                    list.AddRange(Enumerable.Range(0, damageGroup.vfxGroups.Length));
                }
                else
                {
                    list.AddRange(Enumerable.Range(0, damageGroup.lastTriggered));
                    // Every index except lastTriggered: with 4 groups and lastTriggered 1,
                    // Range(0,1) gives {0} and Range(2,2) gives {2,3}, so the pick is among 0, 2
                    // and 3.
                    list.AddRange(Enumerable.Range(damageGroup.lastTriggered+1, damageGroup.vfxGroups.Length-damageGroup.lastTriggered-1));
                }
                // The integer Random.Range excludes its upper bound, so the index stays inside the
                // list.
                int index = list[UnityEngine.Random.Range(0, list.Count())];
                damageGroup.lastTriggered = index;
                var vfxGroup = damageGroup.vfxGroups[index];
                foreach (var vfx in vfxGroup.vfxList)
                {
                    var particle = ParticleFactory.Instance.GetParticleSystem(vfx.vfx.gameObject);
                    // Local position and scale are reset after reparenting so the effect sits
                    // exactly on the attach node at unit scale.
                    particle.transform.parent = vfx.attachNode;
                    particle.transform.localPosition = Vector3.zero;
                    particle.transform.localScale = Vector3.one;
                }
            }
        }
    }
}
