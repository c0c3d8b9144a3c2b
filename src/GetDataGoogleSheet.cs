/*
 * On Start, downloads one sheet of a spreadsheet as CSV with the legacy WWW class, then logs the
 * whole text and each line. On a download error it stops without logging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetDataGoogleSheet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadData("YOUR_SPREADSHEET_KEY", "1298552080"));
    }
    IEnumerator LoadData(string id, string gridId)
    {
        string url = string.Format("https://docs.google.com/spreadsheet/ccc?key={0}&usp=sharing&output=csv&id=KEY&gid={1}", id, gridId);
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) yield break;
        string s = www.text;
        print(www.text);
        // Splitting on newline only means rows ending in a carriage return keep it.
        string[] rows = s.Split("\n"[0]);
        foreach (string row in rows)
        {
            Debug.Log(row);
        }
    }
}
