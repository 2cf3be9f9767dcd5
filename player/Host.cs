// The host's part of the boot scene: creates the boot object with InstallObject, runs frames at
// 60 per second of game time, and plays the commands a player types (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Frames are counted in game time, not wall time: one frame is 1/60 s, so "wait 0.5" runs 30
    /// frames.
    /// </summary>
    public const float gFrameStep = 1.0f / 60.0f;

    public Host(string _saveFolder)
    {
        Engine.Reset();
        Engine.frameStep = gFrameStep;
        Application.persistentDataPath = System.IO.Path.GetFullPath(_saveFolder);
        // The boot object is created only after the save folder is set, so anything it reads from
        // persistentDataPath already sees that folder.
        new GameObject("InstallObject").AddComponent<InstallObject>();
    }

    public bool isQuit { get { return Application.isQuitRequested; } }

    // plays one command line; returns what it prints
    public string execute(string _line)
    {
        // The split is capped at two parts, the command and everything after it, so "type" keeps
        // the spaces inside its text.
        string[] kWords = _line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (kWords.Length == 0 || kWords[0].StartsWith("#")) { return string.Empty; }
        string kRest = kWords.Length > 1 ? kWords[1] : string.Empty;
        switch (kWords[0])
        {
            // The seconds are parsed with the invariant culture, so "0.5" needs a dot on any
            // machine. Text that is not a number throws out of execute.
            case "wait": wait(float.Parse(kRest, CultureInfo.InvariantCulture)); return string.Empty;
            case "tap": return tap(kRest);
            case "touch": return touch(kRest);
            case "type": return type(kRest);
            // Escape stands in for the device back key and gets exactly one frame.
            case "back": Input.SetKeyDown(KeyCode.Escape); Engine.RunFrame(); return string.Empty;
            case "screen": return screen();
            case "quit": quit(); return string.Empty;
        }
        return "unknown command: " + kWords[0] + "\n";
    }

    public void wait(float _seconds)
    {
        // The frame count is rounded, so 0.01 s gives 1 frame (0.6 rounds up) and 0.005 s gives
        // none. A negative time also runs no frames, and the loop stops as soon as a quit is
        // requested.
        for (int i = Mathf.RoundToInt(_seconds / gFrameStep); i > 0 && isQuit == false; --i) { Engine.RunFrame(); }
    }

    public void quit()
    {
        Engine.Quit();
        Application.isQuitRequested = true;
    }

    // what a tapped NGUI button does: METHOD on the Nth active TYPE
    string tap(string _args)
    {
        string[] kArgs = _args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (kArgs.Length != 2) { return "usage: tap TYPE[#N] METHOD\n"; }
        Component kTarget = find(kArgs[0]);
        if (kTarget == null) { return "no active " + kArgs[0] + "\n"; }
        // The lookup matches public and non-public instance methods by name only. An overloaded
        // name makes GetMethod throw an ambiguous-match exception.
        MethodInfo kMethod = kTarget.GetType().GetMethod(kArgs[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (kMethod == null) { return kArgs[0] + " has no " + kArgs[1] + "\n"; }
        // Each parameter is filled from the tapped object. A parameter of any other type gets
        // null.
        object[] kValues = kMethod.GetParameters().Select(_parameter => tapped(kTarget, _parameter.ParameterType)).ToArray();
        try
        {
            // DoNotWrapExceptions lets the handler's own exception surface instead of a
            // TargetInvocationException. It is only logged when Engine.rethrow is false.
            kMethod.Invoke(kTarget, BindingFlags.DoNotWrapExceptions, null, kValues, null);
        }
        catch (Exception kError) when (Engine.rethrow == false)
        {
            Debug.LogException(kError);
        }
        // A frame runs after the call even when the handler threw and was logged.
        Engine.RunFrame();
        return string.Empty;
    }

    // the tapped component's own object of the handler's parameter type (on its object, else its first below it)
    static object tapped(Component _target, Type _type)
    {
        if (_type == typeof(GameObject)) { return _target.gameObject; }
        if (typeof(Component).IsAssignableFrom(_type) == false) { return null; }
        return _target.GetComponent(_type) ?? _target.GetComponentsInChildren<Component>().FirstOrDefault(_type.IsInstanceOfType);
    }

    static Component find(string _name)
    {
        string[] kParts = _name.Split('#');
        // N counts from 1, so "UILabel#2" skips one match and no suffix takes the first. Text
        // after # that is not a number throws.
        int kIndex = kParts.Length > 1 ? int.Parse(kParts[1]) - 1 : 0;
        // Only the exact short type name matches, so subclasses are not found. Components that are
        // not Behaviours always count; Behaviours count only when enabled.
        return Engine.liveObjects.SelectMany(_object => _object.GetComponents<Component>())
            .Where(_component => _component.GetType().Name == kParts[0] && (_component is Behaviour kBehaviour == false || kBehaviour.enabled))
            .Skip(kIndex).FirstOrDefault();
    }

    // a finger down, then up, at a screen point
    string touch(string _args)
    {
        float[] kPoint = _args.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(_text => float.Parse(_text, CultureInfo.InvariantCulture)).ToArray();
        if (kPoint.Length < 2) { return "usage: touch X Y\n"; }
        Vector2 kPosition = new Vector2(kPoint[0], kPoint[1]);
        // Began and Ended get a frame each, so handlers see the press and the release in separate
        // frames.
        Input.SetTouches(new Touch { fingerId = 0, position = kPosition, phase = TouchPhase.Began });
        Engine.RunFrame();
        Input.SetTouches(new Touch { fingerId = 0, position = kPosition, phase = TouchPhase.Ended });
        Engine.RunFrame();
        return string.Empty;
    }

    // what typing does: the first active UIInput takes the text
    string type(string _text)
    {
        UIInput kInput = (UIInput)find("UIInput");
        if (kInput == null) { return "no active UIInput\n"; }
        // No frame runs here. The new value shows only after a later command runs one.
        kInput.value = _text;
        return string.Empty;
    }

    // each active entity (where it is, when not at the center) with the text of its active labels, its sprites' names (and colours when not white) and its bars' values
    public string screen()
    {
        StringBuilder kOut = new StringBuilder();
        foreach (GameObject kObject in Engine.liveObjects)
        {
            Entity kEntity = kObject.GetComponent<Entity>();
            if (kEntity == null) { continue; }
            Vector3 kPosition = kObject.transform.position;
            // The position is printed only when x or y is nonzero, to one decimal, and z is
            // ignored. For example (1.26, 0, 5) prints " at (1.3, 0.0)".
            string kWhere = (Vector2)kPosition != Vector2.zero ? string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", kPosition.x, kPosition.y) : string.Empty;
            kOut.AppendLine(kEntity.GetType().Name + " " + kObject.name + kWhere);
            describe(kObject.transform, kOut, true);
        }
        return kOut.ToString();
    }

    static void describe(Transform _node, StringBuilder _out, bool _isRoot)
    {
        // The walk stops at inactive nodes and at any nested entity, so a nested entity's widgets
        // are not listed under its parent.
        if (_node.gameObject.activeInHierarchy == false || (_isRoot == false && _node.GetComponent<Entity>() != null)) { return; }
        foreach (UILabel kLabel in _node.GetComponents<UILabel>())
        {
            if (string.IsNullOrEmpty(kLabel.text) == false) { _out.AppendLine("  " + _node.name + ": \"" + kLabel.text + "\"" + colour(kLabel)); }
        }
        foreach (UISprite kSprite in _node.GetComponents<UISprite>())
        {
            if (string.IsNullOrEmpty(kSprite.spriteName) == false) { _out.AppendLine("  " + _node.name + ": [" + kSprite.spriteName + "]" + colour(kSprite)); }
        }
        foreach (UIProgressBar kBar in _node.GetComponents<UIProgressBar>())
        {
            _out.AppendLine("  " + _node.name + ": " + kBar.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        for (int i = 0; i < _node.childCount; ++i) { describe(_node.GetChild(i), _out, false); }
    }

    // a widget's colour when not white (its alpha aside): grey, else its red, green and blue
    static string colour(UIWidget _widget)
    {
        Color kColor = _widget.color;
        // Alpha is set to 1 before comparing, so a half-faded white still prints nothing, while
        // (1, 0, 0, 0.5) prints " 1.00 0.00 0.00".
        kColor.a = 1f;
        if (kColor == Color.white) { return string.Empty; }
        return kColor == Color.gray ? " grey" : string.Format(CultureInfo.InvariantCulture, " {0:0.00} {1:0.00} {2:0.00}", kColor.r, kColor.g, kColor.b);
    }
}
