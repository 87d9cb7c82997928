/*
 * Draws a stepped progress bar over a UISlider by cloning a template child named "go" inside the
 * "background" and "foreground" grids, one pair per step. Whenever the slider changes, foreground
 * clones up to the slider's step are shown and the rest are hidden.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class UIProgress : MonoBehaviour
{
    public int numberOfSteps;
    public bool ZeroIsStep;
    private UISlider bar;
    private GameObject[] steps;
    private UIGrid foreground;
    private UIGrid background;

    private void Awake()
    {
        bar = GetComponent<UISlider>();
        bar.numberOfSteps = numberOfSteps;
        EventDelegate.Add(bar.onChange, onChange);
        init();
    }
    public void init()
    {
        background = transform.FindChild("background").GetComponent<UIGrid>();
        foreground = transform.FindChild("foreground").GetComponent<UIGrid>();

        GameObject backSource = background.transform.FindChild("go").gameObject;
        GameObject foreSource = foreground.transform.FindChild("go").gameObject;
        backSource.SetActive(false);
        foreSource.SetActive(false);

        // With ZeroIsStep the empty position counts as one of numberOfSteps, so one fewer clone is
        // made: 5 steps give 4 clones.
        var stepsNum = ZeroIsStep ? numberOfSteps - 1 : numberOfSteps;
        steps = new GameObject[stepsNum];
        for (int i = 0; i < stepsNum; i++)
        {
            var back = Instantiate(backSource) as GameObject;
            back.name = string.Format("back-{0}", ZeroIsStep ? i : (i + 1));
            back.SetActive(true);
            back.transform.parent = backSource.transform.parent;
            back.transform.localScale = Vector3.one;

            var fore = Instantiate(foreSource) as GameObject;
            fore.name = string.Format("fore-{0}", ZeroIsStep ? i : (i + 1));
            fore.SetActive(true);
            fore.transform.parent = foreSource.transform.parent;
            fore.transform.localScale = Vector3.one;

            // Only foreground clones are kept, so the background clones are never hidden by
            // onChange.
            steps[i] = fore;
        }

        background.Reposition();
        foreground.Reposition();
    }

    void onChange()
    {
        // Maps the value to a step index: with 5 steps, 0.5 gives 2. With ZeroIsStep, clones 0 and
        // 1 show. Without it, clones 0 to 2 show, and a value of 0 still shows the first clone.
        int active = Mathf.RoundToInt(bar.value * (bar.numberOfSteps - 1));
        for (var i = 0; i < steps.Length; i++)
        {
            steps[i].SetActive(i <= (ZeroIsStep ? active - 1 : active));
        }
    }
}
