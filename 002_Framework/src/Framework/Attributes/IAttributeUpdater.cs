/*
 * Declares a subscribe hook and an update call, each given an AttributeGroup.
 */
namespace Framework.Attributes
{
    public interface IAttributeUpdater
    {
        void OnSubcribe(AttributeGroup attributeGroup);
        void UpdateAttributes(AttributeGroup attributeGroup);
    }
}
