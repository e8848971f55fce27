// Stand-in for the AnimatedProgressbar UI component: keeps the fill amount it is given.
public class AnimatedProgressbar : UnityEngine.MonoBehaviour
{
    public float FillAmount { get; set; }
}
