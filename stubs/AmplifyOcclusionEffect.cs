// Stands in for the Amplify Occlusion camera effect (only `enabled` is used).
public class AmplifyOcclusionEffect : UnityEngine.MonoBehaviour { }
