// Stands in for the Easy Performant Outline plug-in's Outliner (a camera renderer effect; only `enabled` is used).
namespace EPOOutline
{
    public class Outliner : UnityEngine.MonoBehaviour { }
}
