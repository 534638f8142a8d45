using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ReadExcelOnline
{
    /// <summary>Start of the sheet's address; runs and tests point it at this machine.</summary>
    public static string Host = "https://docs.google.com";

    /// <summary>
    /// Lấy thông tin bảng Excel online, dạng có thể chỉnh sửa
    /// </summary>
    /// <param name="id">lấy trong link file, ở phần sau /d/ ... /view#gid=.... Vd:/d/idName/view#gid=date:date</param>
    /// <param name="gridId">gridId phần cuối của link bảng Excel</param>
    /// <param name="callBack">lấy kết quả trên từng dòng</param>
    public static void GetTable(string id, string gridId,Action<List<List<string>>> callBack)
    {
        LoadWebClient(id, gridId, s =>
        {
            List<List<string>> table = new List<List<string>>();
            // Carriage returns are removed so Windows line endings do not leave '\r' at the end of
            // the last cell.
            s = s.Replace("\r", string.Empty);
            Debug.Log(s);
            string[] rows = s.Split('\n');
            for (int i = 0; i < rows.Length; i++)
            {
                string[] ele = rows[i].Split(',');
                if (ele[0] == "End")
                {
                    Debug.Log("End");
                    break;
                }
                List<string> row = new List<string>();
                row.AddRange(ele);
                table.Add(row);
            }
            callBack.Invoke(table);
        });
    }

    /// <summary>
    /// Để chi tiết, nếu muốn đưa ra chuỗi
    /// </summary>
    /// <param name="id"></param>
    /// <param name="gridId"></param>
    /// <param name="callBack"></param>
    public static void LoadWebClient(string id, string gridId, Action<string> callBack)
    {
        string url = Host + @"/spreadsheet/ccc?key="+ id + "&usp=sharing&output=csv&id=KEY&gid="+gridId;
        LoadWebClient3(url, callBack);
    }

    /// <summary>
    /// Blocks the calling thread until the download finishes, then hands the text to the callback
    /// on that same thread. A failed download is logged and the callback is not called.
    /// </summary>
    public static void LoadWebClient3(string id, Action<string> callBack)
    {
        var www = new WWW(id);
        while (!www.isDone) { www.MoveNext(); }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            return;
        }
        Debug.Log(www.text);
        callBack.Invoke(www.text);
    }

}
