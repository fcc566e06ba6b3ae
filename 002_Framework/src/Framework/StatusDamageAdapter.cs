/*
 * On each enable, if the status has a source object that carries an AttributeGroup, gives that
 * group to the damage dealer as its base damage attribute. If either is missing, the dealer keeps
 * its previous value.
 */
using Framework.Attributes;
using Framework.Damage;
using Framework.Status;
using UnityEngine;

namespace Framework
{
    public class StatusDamageAdapter : MonoBehaviour
    {
        [SerializeField] private BaseStatus _status;
        [SerializeField] private DamageDealer _damageDealer;

        private void OnEnable()
        {
            if (_status.SourceGameObject != null)
            {
                var attributeGroup = _status.SourceGameObject.GetComponent<AttributeGroup>();
                if (attributeGroup != null)
                {
                    _damageDealer.BaseDamageAttribute = attributeGroup;
                }
            }
        }
    }
}
