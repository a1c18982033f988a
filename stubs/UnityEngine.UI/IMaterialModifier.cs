// Stand-in for UnityEngine.UI.IMaterialModifier (Unity engine): a component that changes a Graphic's render material.
namespace UnityEngine.UI
{
    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }
}
