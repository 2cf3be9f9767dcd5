using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Parts nothing in the game places: TouchEvent and the map scrollers it feeds, TouchMgr's world camera.
public class PartsTouchTest
{
    // a plain (not ITouchEvent) delegate target: logs each finger's type and position
    class FingerLog : MonoBehaviour
    {
        public List<string> vLog = new List<string>();
        void onFinger(TouchEvent.TouchInfo _info) { vLog.Add(_info.touchType + ":" + _info.currentPosition.x); }
    }

    static void set(object _target, string _field, object _value)
    {
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_target, _value);
    }

    static Touch finger(int _id, float _x, TouchPhase _phase)
    {
        return new Touch { fingerId = _id, position = new Vector2(_x, 640f), phase = _phase };
    }

    // a camera at 0,0 (6.4 high, 3.6 wide half-view) and a map of 2 x 2 cells from _corner under its root
    static T placeMap<T>(Vector2 _corner, Vector2 _cell, out Camera _camera, out TouchEvent _touch) where T : MonoBehaviour, ITouchEvent
    {
        Engine.Reset();
        Engine.rethrow = true;
        _camera = new GameObject("camera").AddComponent<Camera>();
        GameObject kMap = new GameObject("map");
        _touch = kMap.AddComponent<TouchEvent>();
        T kScroll = kMap.AddComponent<T>();
        List<SpriteRenderer> kCells = new List<SpriteRenderer>();
        for (int i = 0; i < 4; ++i)
        {
            SpriteRenderer kCell = new GameObject("cell").AddComponent<SpriteRenderer>();
            kCell.transform.SetParent(kMap.transform);
            kCell.transform.localPosition = new Vector3(_corner.x + (i % 2 + 0.5f) * _cell.x, _corner.y + (i / 2 + 0.5f) * _cell.y, 0f);
            kCell.transform.localScale = new Vector3(_cell.x, _cell.y, 1f);
            kCells.Add(kCell);
        }
        if (kScroll is TiledMapScroll2D) { set(kScroll, "vTiledRoot", kMap); }
        else { set(kScroll, "vMapCellContain", kCells.ToArray()); }
        Engine.RunFrame();  // Start calls the delegates it already has with no finger: wire them after it
        _touch.vTouchInContain.Add(new EventDelegate(kScroll, "onTouchIn"));
        _touch.vTouchOnContain.Add(new EventDelegate(kScroll, "onTouch"));
        _touch.vTouchOutContain.Add(new EventDelegate(kScroll, "onTouchOut"));
        kScroll.GetType().GetMethod("load").Invoke(kScroll, new object[] { _camera });
        return kScroll;
    }

    [Fact]
    public void TiledMapDragPansTheCameraUntilTheMapEdge()
    {
        placeMap<TiledMapScroll2D>(new Vector2(-20f, -20f), new Vector2(20f, 20f), out Camera kCamera, out TouchEvent kTouch);
        FingerLog kLog = kTouch.gameObject.AddComponent<FingerLog>();
        kTouch.vTouchInContain.Add(new EventDelegate(kLog, "onFinger"));
        kTouch.vTouchOnContain.Add(new EventDelegate(kLog, "onFinger"));
        kTouch.vTouchOutContain.Add(new EventDelegate(kLog, "onFinger"));

        Input.SetTouches(finger(0, 100f, TouchPhase.Began));
        Engine.RunFrame();
        for (int i = 1; i <= 8; ++i)
        {
            Input.SetTouches(finger(0, 100f + 20f * i, TouchPhase.Moved));
            Engine.RunFrame();
            if (i == 6) { Assert.Equal(-12f, kCamera.transform.position.x, 3); }
        }
        Input.SetTouches(finger(0, 260f, TouchPhase.Ended));
        for (int i = 0; i < 40; ++i) { Engine.RunFrame(); }

        // the map follows the finger (camera 2 units per 20 px), inertia stops at the map's left edge
        Assert.Equal(-16.4f, kCamera.transform.position.x, 3);
        Assert.Equal(0f, kCamera.transform.position.y, 3);
        Assert.Equal("0:100 1:120 1:140 1:160 1:180 1:200 1:220 1:240 1:260 2:260", string.Join(" ", kLog.vLog));

        // six fingers at once: the five touch records go to the first five, the sixth is not heard
        kLog.vLog.Clear();
        Input.SetTouches(finger(0, 10f, TouchPhase.Began), finger(1, 20f, TouchPhase.Began), finger(2, 30f, TouchPhase.Began),
            finger(3, 40f, TouchPhase.Began), finger(4, 50f, TouchPhase.Began), finger(5, 60f, TouchPhase.Began));
        Engine.RunFrame();
        Assert.Equal("0:10 0:20 0:30 0:40 0:50", string.Join(" ", kLog.vLog));
    }

    [Fact]
    public void TiledMapPinchZoomsWithinTheClamps()
    {
        placeMap<TiledMapScroll2D>(new Vector2(-20f, -20f), new Vector2(20f, 20f), out Camera kCamera, out _);

        Input.SetTouches(finger(0, 300f, TouchPhase.Began), finger(1, 420f, TouchPhase.Began));
        Engine.RunFrame();
        float kSpread = 60f;
        for (int i = 0; i < 6; ++i, kSpread += 60f)
        {
            Input.SetTouches(finger(0, 300f - kSpread, TouchPhase.Moved), finger(1, 420f + kSpread, TouchPhase.Moved));
            Engine.RunFrame();
            if (i == 0) { Assert.Equal(5.9f, kCamera.orthographicSize, 3); }
        }
        Assert.Equal(5.4f, kCamera.orthographicSize, 3);

        for (int i = 0; i < 6; ++i)
        {
            kSpread -= 60f;
            Input.SetTouches(finger(0, 300f - kSpread, TouchPhase.Moved), finger(1, 420f + kSpread, TouchPhase.Moved));
            Engine.RunFrame();
        }
        Assert.Equal(7.4f, kCamera.orthographicSize, 3);
    }

    [Fact]
    public void WorldMapDragMovesTheMapOnce()
    {
        // the map's cells span 0..12 x 0..16 under its root: load centres the map, not the root, in the view
        WorldMapScroll2D kMap = placeMap<WorldMapScroll2D>(Vector2.zero, new Vector2(6f, 8f), out Camera kCamera, out _);
        Assert.Equal(new Vector3(-6f, -8f, 0f), kMap.transform.position);

        // loaded again where it stands, away from the origin: its touch box covers the camera's view
        kMap.load(kCamera);
        BoxCollider2D kBox = kMap.GetComponent<BoxCollider2D>();
        Assert.Equal(7.2f, kBox.size.x, 3);
        Assert.Equal(12.8f, kBox.size.y, 3);
        Assert.Equal(Vector2.zero, (Vector2)kMap.transform.position + kBox.offset);

        Input.SetTouches(finger(0, 360f, TouchPhase.Began));
        Engine.RunFrame();
        for (int i = 1; i <= 2; ++i)
        {
            Input.SetTouches(finger(0, 360f - 10f * i, TouchPhase.Moved));
            Engine.RunFrame();
        }

        // 2 moves of 10 px: the map (not the camera) goes 2 units left, once for its 4 cells
        Assert.Equal(-8f, kMap.transform.position.x, 3);
        Assert.Equal(0f, kCamera.transform.position.x, 3);
    }

    [Fact]
    public void TouchMgrOnAWorldCameraFindsNothingOnEmptySpace()
    {
        Engine.Reset();
        Engine.rethrow = true;
        GameObject kCamera = new GameObject("camera");
        kCamera.transform.position = new Vector3(0f, 0f, -10f);
        kCamera.AddComponent<Camera>();
        kCamera.AddComponent<UICamera>().eventType = UICamera.EventType.World_2D;
        GameObject kBox = new GameObject("box");
        kBox.AddComponent<BoxCollider2D>();
        Vector3 kWorld = Vector3.zero, kPick = Vector3.zero;

        Assert.Equal(kBox, TouchMgr.onRayCast(new Vector3(360f, 640f, 0f), ref kWorld, ref kPick));
        Assert.Null(TouchMgr.onRayCast(new Vector3(100f, 100f, 0f), ref kWorld, ref kPick));
    }
}
