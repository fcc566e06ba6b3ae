/*
 * Runs a delayed effect; ApplyEffect returns this object to the pool. Activate applies at once
 * when the delay is zero or less, and otherwise starts a timer that Update advances each frame
 * until the delay passes. A health-zero broadcast applies the effect immediately and cancels any
 * pending timer. Owner, attributes, source skill id, layer, target count, statuses and damage
 * dealer are exposed for other code.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using LanrarixGames.Attributes;
using LanrarixGames.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class SecondaryEffect : MonoBehaviour
    {
	    [SerializeField] private GameObject _effect;
	    [SerializeField] private float _radius;
	    [SerializeField] private int _targetNumber;
	    [SerializeField] private float _delay;
	    [SerializeField] private LayerMask _affectLayer;
	    [SerializeField] private DamageDealer _damageDealer;
	    [SerializeField] private GameObject[] _statuses;
	    private Transform _trans;
	    private Collider2D[] _targets;
	    private float    _delayTimer;
	    private bool     _startDelay;
	    private int      _sourceSkillId;
	    private bool     _activate;
	    private bool     _explode;
	    
	    public AttributeGroup Attributes { get; set; }
	    public Actor Owner { get; set; }

	    public LayerMask AffectLayer
	    {
		    get { return _affectLayer; }
		    set { _affectLayer = value; }
	    }

	    public int TargetNumber
	    {
		    get { return _targetNumber; }
		    set { _targetNumber = value; }
	    }

	    public GameObject[] Statuses
	    {
		    get { return _statuses; }
	    }

	    public DamageDealer DamageDealer
	    {
		    get { return _damageDealer; }
	    }

	    public int SourceSkillId
	    {
		    get { return _sourceSkillId; }
		    set { _sourceSkillId = value; }
	    }

	    private void OnEnable()
	    {
		    Messenger.AddListener<int>("hzero", OnHealthZero);
	    }

	    private void OnDisable()
	    {
		    Messenger.RemoveListener<int>("hzero", OnHealthZero);
	    }

	    private void OnHealthZero( int id )
	    {
		    // Requires this transform to have a parent, since its name is logged.
		    Debug.Log( "Bomb "+_trans.parent.gameObject.name );
		    _startDelay = false;
		    ApplyEffect();
	    }

	    private void Awake()
	    {
		    _trans = transform;
		    // Falls back to a DamageDealer on the same object.
		    if ( _damageDealer == null )
		    {
			    _damageDealer = GetComponent<DamageDealer>();
		    }

		    // The buffer is sized from the target number as it is at Awake; later changes to
		    // TargetNumber do not resize it.
		    _targets = new Collider2D[_targetNumber];
	    }

	    private void Update()
	    {
		    if ( _startDelay )
		    {
			    _delayTimer += Time.deltaTime;
			    // With delay 0.5 the effect fires on the first frame where the summed deltaTime
			    // reaches 0.5.
			    if ( _delayTimer >= _delay )
			    {
				    _startDelay = false;
				    _delayTimer = 0;
				    ApplyEffect();
			    }
		    }
	    }

	    public void Activate()
	    {
		    // Clears flags and timer so a pooled instance starts fresh on each activation.
		    _explode = false;
		    _activate   = true;
		    _delayTimer = 0;
		    if ( _delay <= 0 )
		    {
			    _startDelay = false;
			    ApplyEffect();
		    }
		    else
		    {
			    _startDelay = true;
		    }
	    }

	    private void ApplyEffect()
	    {
		    PoolFactory.Despawn(gameObject);
	    }
    }
}
