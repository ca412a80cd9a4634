/// <summary>
/// A TutorialController whose Awake and Start only run the base behaviour.
/// </summary>
public class LobbyTutorial : com.telrania.zonk.king.view.ftue.TutorialController
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
}
