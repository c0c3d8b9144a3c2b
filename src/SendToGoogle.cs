/*
 * Posts the text of the LevelInfo resource, prefixed with a dash, as one form field to BASE_URL
 * when Send is called. It also draws a yellow wire cube around the object in the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SendToGoogle : MonoBehaviour
{
    [SerializeField] string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

    public GameObject username;
    public GameObject email;
    public GameObject phone;

    private string LevelInfo;
    private string Email;
    private string Phone;

    IEnumerator Post(string lvinfo)
    {
        WWWForm form = new WWWForm();
        form.AddField("entry.908482316", lvinfo);
        byte[] rawData = form.data;
        WWW www = new WWW(BASE_URL, rawData);
        // Yields until the request finishes. The response is not read.
        yield return www;
    }

    public void Send()
    {
        string LevelDataPersistent = Resources.Load<TextAsset>("JsonData/LevelInfo").text;
        LevelInfo = "-" + LevelDataPersistent;
        StartCoroutine(Post(LevelInfo));
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // A 10-unit cube drawn only in the Scene view, marking the object's position.
        Gizmos.DrawWireCube(transform.position, new Vector3(10f, 10f, 10f));
    }

}
