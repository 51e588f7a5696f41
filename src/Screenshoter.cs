/*
 * Captures the game view to an image file from the inspector context menu, in edit mode as well as
 * play mode.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Скрипт для создания скриншотов в Editor, во время игры. С указанием пути, множителя размера и названия файла.
/// </summary>
[ExecuteInEditMode]
public class Screenshoter : MonoBehaviour {

    [Header("Путь куда сохранить")]
    public string Path = "/Screenshots/";
    [Header("Название файла")]
    public string NameScreenshotFile = "Screenshot";
    [Header("Расширение файла")]
    public FormatImage Format = FormatImage.png;
    [Header("Множитель размера выбранного раширения (Чем больше качество тем больше ждать пока сделается скриншот)")]
    [Range(1,10)]
    public int SuperSize = 1;

    [ContextMenu("Screenshot")]
    public void Screenshot()
    {
        Debug.Log(Application.dataPath);
        // Creates the Path folder under Application.dataPath if it is absent.
        if (!Directory.Exists(Application.dataPath + Path))
        {
            Directory.CreateDirectory(Application.dataPath + Path);
        }

        // SuperSize multiplies the capture resolution. The extension is the enum name, so the
        // defaults give Screenshot.png and each capture overwrites the same name.
        Application.CaptureScreenshot("Assets/" + Path + NameScreenshotFile + "." + Format.ToString(), SuperSize);
    }

    public enum FormatImage { jpeg, png, bmp }
}
