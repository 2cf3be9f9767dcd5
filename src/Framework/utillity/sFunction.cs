/*
 * Groups static helpers: JSON conversion through System.Text.Json with fields included, a percent
 * chance roll, and two rectangle tests. The rectangle tests read only corners 0 and 2 of each
 * array as opposite corners, so every array needs at least three points, and the rectangles are
 * treated as aligned with the x and y axes.
 */
using UnityEngine;

namespace utillity
{
    public class sFunction
    {
        /// <summary>
        /// System.Text.Json handles only public properties by default; IncludeFields makes it also
        /// write and read public fields, on which data classes built from fields depend.
        /// </summary>
        private static readonly System.Text.Json.JsonSerializerOptions gJsonOptions = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        //-------------------------------------------------------------------
        public static string objectToJson(object _value)
        {
            // Passing the runtime type writes all fields of a derived object even when it arrives
            // typed as object; a null argument throws at GetType.
            return System.Text.Json.JsonSerializer.Serialize(_value, _value.GetType(), gJsonOptions);
        }

        //-------------------------------------------------------------------
        public static T jsonToClass<T>(string _json)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(_json, gJsonOptions);
        }

        //-------------------------------------------------------------------
        // true with the given chance in percent (0 - 100)
        public static bool gacha(float _percent)
        {
            // A percent of 0 or less never succeeds, and 25 succeeds on about a quarter of calls.
            return UnityEngine.Random.Range(0.0f, 100.0f) < _percent;
        }

        //-------------------------------------------------------------------
        // is the point inside the rectangle of four corners (EGizmoConner order)
        public static bool isInRect2D(Vector3[] _rect, Vector3 _point)
        {
            float kMinX = Mathf.Min(_rect[0].x, _rect[2].x), kMaxX = Mathf.Max(_rect[0].x, _rect[2].x);
            float kMinY = Mathf.Min(_rect[0].y, _rect[2].y), kMaxY = Mathf.Max(_rect[0].y, _rect[2].y);
            // Edges count as inside: with corners (0,0) and (2,2), the point (2,1) gives true.
            return _point.x >= kMinX && _point.x <= kMaxX && _point.y >= kMinY && _point.y <= kMaxY;
        }

        //-------------------------------------------------------------------
        // do the two rectangles of four corners overlap
        public static bool isCollider2D(Vector3[] _rect1, Vector3[] _rect2)
        {
            // The rectangles overlap when their ranges overlap on both x and y; touching edges
            // count, so x ranges 0-2 and 2-4 overlap.
            return Mathf.Min(_rect1[0].x, _rect1[2].x) <= Mathf.Max(_rect2[0].x, _rect2[2].x)
                && Mathf.Min(_rect2[0].x, _rect2[2].x) <= Mathf.Max(_rect1[0].x, _rect1[2].x)
                && Mathf.Min(_rect1[0].y, _rect1[2].y) <= Mathf.Max(_rect2[0].y, _rect2[2].y)
                && Mathf.Min(_rect2[0].y, _rect2[2].y) <= Mathf.Max(_rect1[0].y, _rect1[2].y);
        }
    }
}
