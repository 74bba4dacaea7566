/*
 * Shows a random ring-girl tip each time the object is enabled, with no repeats until every tip
 * has been shown once. Awake collects the string IDs named by the prefix plus a two-digit number.
 * UpdateTip takes the next ID from a shuffled queue and refills the queue when it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRingGirlTip : SpriteTextHelper {

    public string _PrefixID;

    protected List<StringTable.StringId> listStringId = new List<StringTable.StringId>();
    protected Queue<StringTable.StringId> qTips = new Queue<StringTable.StringId>();

    public string prefixID {
        get {
            if (string.IsNullOrEmpty(_PrefixID)) {
                Debug.Log("Tip : No Prefix ID (" + gameObject.name + ")");
                _PrefixID = "RingGirlTip_";
            }
            return _PrefixID;
        }
    }

    void Awake() {
        listStringId.Clear();

        // IDs are checked in order as prefix01, prefix02 and so on up to prefix99. The loop stops
        // at the first name the StringId enum lacks, so a gap ends the list.
        for (int i = 1; i < 100; ++i) {
            string stringIdStr = string.Format("{0}{1}", prefixID, i.ToString("D2"));

            if (!System.Enum.IsDefined(typeof(StringTable.StringId), stringIdStr)) { break; }

            StringTable.StringId stringId = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), stringIdStr);
            listStringId.Add(stringId);
        }
    }

    void OnEnable() {
        UpdateTip();
    }

    void UpdateTip() {
        if (0 == listStringId.Count || null == StringTable.instance) {
            return;
        }

        if (0 == qTips.Count) {
            ResetTips();
        }

        stringId = qTips.Dequeue();
        Refresh();
    }

    void ResetTips() {
        if (0 == listStringId.Count) {
            return;
        }

        List<StringTable.StringId> list = new List<StringTable.StringId>();
        list.AddRange(listStringId);

        qTips.Clear();
        while (0 < list.Count) {
            int i = Random.Range(0, list.Count);

            qTips.Enqueue(list[i]);
            list.RemoveAt(i);
        }
    }
}
