// The typed commands of the start, one a line: the phone's touch screen, back key and keyboard, the gallery, the camera, the network and the permission answers.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Printed for an unknown verb and for a known verb whose when guard fails, such as "touch 5"
    /// or "wait -1".
    /// </summary>
    const string Usage = "commands: tap NAME | touch X Y | drag X Y DX DY | pinch X Y DISTANCE | twist X Y DEGREES | key escape"
        + " | type TEXT | pick FILE | camera FILE | offline | online | deny | allow | wait SECONDS | show | quit";

    // Carries out one line; false when the run ends. After an input the game runs a tenth of a second so its effects show.
    public static bool Run(string line)
    {
        line = line.Trim();
        // A blank line does nothing and runs no game time.
        if (line.Length == 0)
            return true;
        // The verb is the text before the first space and rest is the trimmed remainder: "drag 10
        // 20 -5 0" gives "drag" and "10 20 -5 0". With no space, rest is empty.
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        // Parsed for every line, and null when any word is not a number, as for "tap Logo", where
        // only rest is read.
        float[] n = Numbers(rest);
        switch (verb)
        {
            case "tap" when rest.Length > 0:
                if (!Player.Tap(rest))
                    Console.WriteLine("no active object named " + rest);
                break;
            case "touch" when n != null && n.Length == 2:
                Player.Touch(n[0], n[1]);
                break;
            case "drag" when n != null && n.Length == 4:
                Player.Drag(n[0], n[1], n[2], n[3]);
                break;
            case "pinch" when n != null && n.Length == 3:
                Player.Pinch(n[0], n[1], n[2]);
                break;
            case "twist" when n != null && n.Length == 3:
                Player.Twist(n[0], n[1], n[2]);
                break;
            case "key" when rest == "escape":
                Player.Key(KeyCode.Escape);
                break;
            case "type" when rest.Length > 0:
                if (!Player.Type(rest))
                    Console.WriteLine("no input field to type into");
                break;
            // Both verbs share this body. A relative path is checked against the current directory
            // and then passed on in full.
            case "pick" when rest.Length > 0:
            case "camera" when rest.Length > 0:
                if (!File.Exists(rest))
                {
                    Console.WriteLine("no such file: " + rest);
                    return true;
                }
                if (verb == "pick")
                    ImageAndVideoPicker.AndroidPicker.QueuePicture(Path.GetFullPath(rest));
                else
                {
                    // Only InvalidDataException is caught and printed; any other exception from
                    // SetCameraPicture leaves Run.
                    try
                    {
                        Player.SetCameraPicture(Path.GetFullPath(rest));
                    }
                    catch (InvalidDataException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                // Returning here, as the verbs below also do, skips the tenth-second run that the
                // inputs get.
                return true;
            case "offline":
            case "online":
                Plugin_Ext.PluginManager.netAvailable = verb == "online";
                return true;
            case "deny":
            case "allow":
                Plugin_Ext.PluginManager.permissionGranted = verb == "allow";
                return true;
            case "wait" when n != null && n.Length == 1 && n[0] >= 0:
                Player.RunSeconds(n[0]);
                return true;
            case "show":
                Console.Write(Player.Dump());
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine(Usage);
                return true;
        }
        Player.RunSeconds(0.1f);
        return true;
    }

    static float[] Numbers(string text)
    {
        // Splits on spaces and drops empty words. The invariant culture makes "1.5" parse in any
        // locale and "1,5" fail. Empty text gives an empty array, which every numeric guard
        // rejects.
        var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var result = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]))
                return null;
        return result;
    }
}
