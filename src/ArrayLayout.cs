/*
 * Serializable grid of seven rows, each holding its own bool array.
 */
using UnityEngine;

[System.Serializable]
public class ArrayLayout
{
    [System.Serializable]
    public struct rowData
    {
        public bool[] row;
    }

    public rowData[] rows = new rowData[7];
}
