using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Multi-digit number display built from Number prefabs laid out by a UITable.
/// </summary>
[RequireComponent(typeof(UITable))]
public class NumberDisplay : MonoBehaviour {

    [SerializeField]
    private int digit;

    [SerializeField]
    private int depth;

    [SerializeField]
    private GameObject NumberPrefab;

    private UITable container;

    private List<Number> numList;

    private int maxDigit;

    public bool fillDigit = false;

    void Awake() {
        container = GetComponent<UITable>();
        numList = new List<Number>();
        // Uses the serialized digit count so the children exist before any SetValue call.
        SetMaxDigit(digit);
    }

    public void SetMaxDigit(int digit) {
        maxDigit = digit;
        container.columns = digit;

        // Back to the children's order, so that new digits go after the existing ones.
        numList.Reverse();
        // Only ever adds children; a smaller count keeps the existing ones.
        while (numList.Count < maxDigit) {
            GameObject obj = NGUITools.AddChild(gameObject, NumberPrefab);
            obj.name = string.Format("number{0}", numList.Count);
            Number num = obj.GetComponent<Number>();
            num.SetValue(0);
            num.SetDepth(depth);
            numList.Add(num);
            num.gameObject.transform.localScale = Vector3.one;
        }

        // Reversing makes index 0 the ones digit, matching the order SetValue produces.
        numList.Reverse();

        container.Reposition();
    }

    public void SetValue(int val) {
        List<int> valList = new List<int>();

        int significantDigits = maxDigit;
        int digit = 0;
        int value = val;
		// 各桁の値を取得
        while (digit < maxDigit) {
			// Records the significant-digit count the first time the remaining value hits zero, at
			// least 1; for 42 with four digits, significantDigits becomes 2.
			if (value == 0 && significantDigits == maxDigit)	{
				significantDigits = Mathf.Max(digit, 1);	
			}
            // Digits are collected least significant first, so 42 yields 2, 4, 0, 0.
            valList.Add(value % 10);
            ++digit;
            value /= 10;
        }
		
        // 数字を適用
        for (int i = 0; i < maxDigit; i++) {
            // A value with more digits than maxDigit shows as all nines.
            int digitValue = (value == 0) ? valList[i] : 9;
            // Without fillDigit, leading zeros above the significant digits are hidden; with it,
            // they show as 0.
            if (!fillDigit && significantDigits <= i) {
                numList[i].SetActive(false);
            }else {
                numList[i].SetActive(true);
                numList[i].SetValue(digitValue);    
            }
        }
        container.Reposition();
    }

    void ChangeValue(int from, int to) {
        // Animates the shown value over two seconds by calling SetValue each update through
        // iTween.
        Hashtable ht = iTween.Hash("from", from, "to", to, "time", 2.0f, "onupdate", "SetValue", "easetype", "easeOutQuint");
        iTween.ValueTo(gameObject , ht);
    }

}
