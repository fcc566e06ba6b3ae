/*
 * Raises an attack modifier as the parent actor loses health, adding a fixed fraction for each
 * full step of missing health. StartStatus must run first to find the actor; after End clears it,
 * Execute leaves the modifier unchanged.
 */
using Framework.Attributes;
using UnityEngine;

public class TankerRage : Framework.Status.BaseStatus
{
    [SerializeField]
    private ModifierData _mod;
    public ModifierData Mod => this._mod;
    
    [Range(0, 1), SerializeField]
    private float _percentAttackAdd;
    public float PercentAttackAdd { 
        get => this._percentAttackAdd; 
        set => this._percentAttackAdd = value; 
    }

    [Range(0, 1), SerializeField]
    private float _healthPercentStep;

    private Framework.Character.Actor _actor; 
    private float _percentAtk;
    
    public override void StartStatus()
    {
        base.StartStatus();
        this._actor = this.GetComponentInParent<Framework.Character.Actor>();
    }

    protected override void End()
    {
        base.End();
        this._actor = null;
    }
    
    public override void Execute()
    {
        base.Execute();
        
        if (this._actor != null)
        {
            // Counts only whole steps: at 55% health with a 0.2 step, (1 − 0.55) / 0.2 = 2.25
            // truncates to 2, so an add of 0.1 gives 0.2.
            var step = (int)((1 - this._actor.Health.CurrentHealthPercentage) / this._healthPercentStep);
            this._percentAtk = step * this._percentAttackAdd;
            this.Mod.Value = this._percentAtk;
        }
    }
}
