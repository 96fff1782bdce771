/*
 * Unity component that builds info text by passing the current text of each listed UILabel, in
 * list order, into a format string.
 */
using System.Collections.Generic;
using Common.UI.Dialogs;
using UnityEngine;
namespace Common.Info
{
    public class LabelInfoCombiner : MonoBehaviour, IInfo
    {
        public List<UILabel> labelList;
        public string stringFormat;
        public InfoData GetInfoText()
        {
            string[] array = new string[labelList.Count];
            int num = 0;
            foreach (UILabel label in labelList)
            {
                array[num] = label.text;
                num++;
            }
            // The first label fills {0}, the next {1}, and so on. A placeholder beyond the label
            // count makes string.Format throw a FormatException.
            return new InfoData(string.Format(stringFormat, array));
        }
    }
}
