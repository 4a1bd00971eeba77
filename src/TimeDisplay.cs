/*
 * Shows a millisecond count as five digits separated by two colons. The Number and colon children
 * are created the first time numbers is read, and SetTime then fills them.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
public class TimeDisplay : MonoBehaviour {
    private const int digit = 5;

    [SerializeField]
    private GameObject NumberPrefab;

    [SerializeField]
    private GameObject ColonPrefab;

    [SerializeField]
    private int depth;

    private Number[] _numbers;
    /// <summary>
    /// The colons are inserted just before indices 1 and 3, which gives the layout D:DD:DD. The
    /// table is then repositioned to lay out the new children.
    /// </summary>
    private Number[] numbers {
        get {
            if (_numbers != null) { return _numbers; }

            _numbers = new Number[digit];

            for (int i = 0; i < digit; ++i) {
                if (i == 1 || i == 3) {
                    GameObject colon = NGUITools.AddChild(gameObject, ColonPrefab);
                    UIWidget colonWidget = colon.GetComponent<UIWidget>();
                    colonWidget.depth = depth;
                }

                GameObject obj = NGUITools.AddChild(gameObject, NumberPrefab);
                _numbers[i] = obj.GetComponent<Number>();
                _numbers[i].SetDepth(depth);
            }
            GetComponent<UITable>().Reposition();
            return _numbers;
        }
    }

    /// <summary>
    /// The first digit is whole minutes. The remainder is padded to five digits, and only its first
    /// four are used: seconds and hundredths. For example, 83456 gives 1, then "23456", which shows
    /// as 1:23:45. A minute value above 9 keeps the old digit.
    /// </summary>
    public void SetTime(int msec) {
        string remain = (msec % 60000).ToString("00000");
        numbers[0].SetValue(msec / 60000);
        for (int i = 1; i < numbers.Length; i++) {
            numbers[i].SetValue(int.Parse(remain[i - 1].ToString()));
        }
    }

}
