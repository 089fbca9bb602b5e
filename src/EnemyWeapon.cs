using UnityEngine;
using ThriftDataModel;

/// <summary>
/// Base for enemy weapons; finds the owning Enemy and the player on Start.
/// </summary>
public class EnemyWeapon : MonoBehaviour {
    protected Enemy enemy;                        // the enemy / player with the moveType to do this if this is an enemy
    protected Mover mover;
    protected Actor playerActor;
    protected float damage;                        // how much damage to do - set by parent
    
    protected bool attacking = false;
    protected float currentAttackTime;
    
    public GameObject tellObject;
    public float tellTime = 1f;
    public float attackTime = 1f;
    public float coolDownTime = 1f;
        
    void Start() {
        enemy = Utilities.GetComponentInParents<Enemy>(transform);
        playerActor = PlayerController.instance.gameObject.GetComponent<Actor>();
        
        mover = enemy.GetComponent<Mover>();
        
        Initialize();
    }
    
    
    // weapons are set up per form because the player has attack buttons that need to know what weapon to use
    public virtual void Initialize() {
        // Starts out attacking with the tell object hidden.
        attacking = true;
        currentAttackTime = 0f;
        
        if(tellObject != null) {
            tellObject.SetActive(false);
        }
    }
    
    public virtual void SetDamage(float damage_) {
        damage = damage_;
    }
    
    public bool IsAttacking() {
        return attacking;
    }
}
