// Stand-in for Amplify Color's camera effect: it holds its blend amount and grades nothing.
public class AmplifyColorEffect : UnityEngine.MonoBehaviour
{
    public float BlendAmount;
}
