// Stand-in for Unity's Resources and prefabs.
// A prefab placeholder is a plain text file Assets/Resources/<path>.prefab beside the built game:
//   line 1            the root's component types, e.g. "E_OkBox"
//   field = T1 T2     a child object carrying T1, T2 set into that field of the root's components
//   field[3] = T      an array of three such children
//   a.b[3] = T        the same on a nested field (an empty object field on the way gets its child)
//   a.B.c = value     B a component type: that component of a's object; a[1].c: an array element
//   field = @a @b     the objects already in fields a and b (arrays joined)
//   /name = T1 T2     a child object of the root that no field holds
//   a.b.c = value     a plain value (number, "x y [z]" vector, true/false, text) set on a nested field
//   field = none      leaves the field empty
//   a.active = false  the object of field a starts inactive
//   # ...             a comment
// Every other serialized field (public or [SerializeField]) of a UnityEngine.Object type that is still
// null is filled with the object's own component of that type, else a blank child object carrying that
// type (or a blank asset); null serialized arrays and lists become empty. Every other asset type is a blank placeholder with the asked name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> gPrefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> gAssets = new Dictionary<(string, Type), Object>();

        static string root { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); } }

        public static T Load<T>(string _path) where T : Object { return Load(_path, typeof(T)) as T; }

        public static Object Load(string _path, Type _type)
        {
            if (_type == typeof(GameObject))
            {
                if (gPrefabs.TryGetValue(_path, out GameObject kPrefab)) { return kPrefab; }
                string kFile = Path.Combine(root, _path + ".prefab");
                if (File.Exists(kFile) == false) { return null; }
                kPrefab = new GameObject(Path.GetFileName(_path), false);
                kPrefab.vPrefab = new Prefab(kPrefab.name, File.ReadAllLines(kFile));
                gPrefabs[_path] = kPrefab;
                return kPrefab;
            }
            if (gAssets.TryGetValue((_path, _type), out Object kAsset)) { return kAsset; }
            // Never null for these types: a path with nothing behind it still gets a blank asset,
            // whereas Unity's Resources.Load returns null when no asset of the asked type is at
            // the path.
            kAsset = Prefab.blankAsset(_type, Path.GetFileName(_path));
            gAssets[(_path, _type)] = kAsset;
            return kAsset;
        }

        internal static void reset()
        {
            gPrefabs.Clear();
            gAssets.Clear();
        }
    }

    //-------------------------------------------------------------------
    internal sealed class Prefab
    {
        static readonly Dictionary<string, Type> gTypes = new Dictionary<string, Type>();
        const int gMaxFillDepth = 8;

        readonly string vName;
        readonly string[] vLines;

        public Prefab(string _name, string[] _lines)
        {
            vName = _name;
            vLines = _lines.Select(_line => _line.Trim()).Where(_line => _line.Length > 0 && _line.StartsWith("#") == false).ToArray();
        }

        // builds a new object tree, then wakes it
        public GameObject build()
        {
            GameObject kRoot = new GameObject(vName + "(Clone)");
            foreach (string kType in vLines[0].Split(' ', StringSplitOptions.RemoveEmptyEntries)) { kRoot.addComponent(findType(kType)); }

            HashSet<(Component, string)> kKeepEmpty = new HashSet<(Component, string)>();
            for (int i = 1; i < vLines.Length; ++i) { apply(kRoot, vLines[i], kKeepEmpty); }
            fill(kRoot, 0, kKeepEmpty);

            Engine.activeChanged(kRoot, false);
            return kRoot;
        }

        //-------------------------------------------------------------------
        void apply(GameObject _root, string _line, HashSet<(Component, string)> _keepEmpty)
        {
            int kEqual = _line.IndexOf('=');
            string kPath = _line.Substring(0, kEqual).Trim();
            string kValue = _line.Substring(kEqual + 1).Trim();

            int kCount = -1;
            int kBracket = kPath.IndexOf('[', kPath.LastIndexOf('.') + 1);
            if (kBracket > 0)
            {
                kCount = int.Parse(kPath.Substring(kBracket + 1, kPath.IndexOf(']') - kBracket - 1));
                kPath = kPath.Substring(0, kBracket);
            }

            if (kPath.StartsWith("/"))
            {
                child(_root, kPath.Substring(1), typeof(GameObject), kValue.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(findType).ToArray());
                return;
            }

            string[] kSegments = kPath.Split('.');
            object kHolder = _root;
            for (int i = 0; i < kSegments.Length - 1; ++i) { kHolder = step(kHolder, kSegments[i]); }

            if (kSegments[kSegments.Length - 1] == "active")
            {
                GameObject kObject = kHolder as GameObject ?? ((Component)kHolder).gameObject;
                kObject.vActiveSelf = bool.Parse(kValue);
                return;
            }
            (object kTarget, FieldInfo kField) = findField(kHolder, kSegments[kSegments.Length - 1]);
            if (kField == null) { throw new InvalidDataException(vName + ": no field " + kPath); }

            Type kFieldType = kField.FieldType;
            Type kElement = kFieldType.IsArray ? kFieldType.GetElementType() : kFieldType;
            GameObject kOwner = (kTarget as Component)?.gameObject ?? _root;

            if (kValue == "none")
            {
                _keepEmpty.Add(((Component)kTarget, kField.Name));
            }
            else if (kValue.StartsWith("@"))
            {
                List<object> kFound = new List<object>();
                foreach (string kRef in kValue.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    object kObject = kRef.Substring(1).Split('.').Aggregate((object)_root, step);
                    if (kObject is Array kArray) { kFound.AddRange(kArray.Cast<object>()); } else { kFound.Add(kObject); }
                }
                Array kValues = Array.CreateInstance(kElement, kFound.Count);
                for (int i = 0; i < kFound.Count; ++i) { kValues.SetValue(kFound[i], i); }
                kField.SetValue(kTarget, kFieldType.IsArray ? kValues : kValues.GetValue(0));
            }
            else if (typeof(Object).IsAssignableFrom(kElement))
            {
                Type[] kTypes = kValue.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(findType).ToArray();
                if (kCount < 0)
                {
                    kField.SetValue(kTarget, child(kOwner, kField.Name, kElement, kTypes));
                }
                else
                {
                    Array kArray = Array.CreateInstance(kElement, kCount);
                    for (int i = 0; i < kCount; ++i) { kArray.SetValue(child(kOwner, kField.Name + i, kElement, kTypes), i); }
                    kField.SetValue(kTarget, kArray);
                }
            }
            else
            {
                kField.SetValue(kTarget, parse(kFieldType, kValue));
            }
        }

        static object step(object _holder, string _segment)
        {
            int kBracket = _segment.IndexOf('[');
            if (kBracket > 0)
            {
                Array kArray = (Array)step(_holder, _segment.Substring(0, kBracket));
                return kArray.GetValue(int.Parse(_segment.Substring(kBracket + 1, _segment.IndexOf(']') - kBracket - 1)));
            }
            GameObject kObject = _holder as GameObject ?? (_holder as Component)?.gameObject;
            if (kObject != null)
            {
                if (_segment == "transform") { return kObject.transform; }
                Component kComponent = kObject.components.FirstOrDefault(_component => _component.GetType().Name == _segment);
                if (kComponent != null) { return kComponent; }
            }
            (object kTarget, FieldInfo kField) = findField(_holder, _segment);
            if (kField == null) { throw new InvalidDataException("no field " + _segment); }
            object kValue = kField.GetValue(kTarget);
            if (kValue == null && typeof(Object).IsAssignableFrom(kField.FieldType))
            {
                GameObject kOwner = (kTarget as Component)?.gameObject ?? (GameObject)_holder;
                kValue = child(kOwner, kField.Name, kField.FieldType, Type.EmptyTypes);
                kField.SetValue(kTarget, kValue);
            }
            return kValue;
        }

        static (object, FieldInfo) findField(object _holder, string _name)
        {
            IEnumerable<object> kTargets = _holder is GameObject kObject ? kObject.components.Cast<object>() : new[] { _holder };
            foreach (object kTarget in kTargets)
            {
                FieldInfo kField = fields(kTarget.GetType()).FirstOrDefault(_field => _field.Name == _name);
                if (kField != null) { return (kTarget, kField); }
            }
            if (_holder is Component kComponent) { return findField(kComponent.gameObject, _name); }
            return (null, null);
        }

        static IEnumerable<FieldInfo> fields(Type _type)
        {
            for (Type kType = _type; kType != null && kType != typeof(Object); kType = kType.BaseType)
            {
                foreach (FieldInfo kField in kType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) { yield return kField; }
            }
        }

        static bool isSerialized(FieldInfo _field)
        {
            if (_field.IsInitOnly || _field.IsNotSerialized) { return false; }
            return _field.IsPublic || _field.GetCustomAttribute<SerializeField>() != null;
        }

        // a child object carrying the given components, as the field's type wants it
        static object child(GameObject _parent, string _name, Type _fieldType, Type[] _types)
        {
            GameObject kChild = new GameObject(_name);
            kChild.transform.SetParent(_parent.transform, false);
            foreach (Type kType in _types) { kChild.addComponent(kType); }
            if (_fieldType == typeof(GameObject)) { return kChild; }
            if (typeof(Component).IsAssignableFrom(_fieldType))
            {
                return kChild.GetComponent(_fieldType) ?? kChild.addComponent(_fieldType);
            }
            return blankAsset(_fieldType, _name);
        }

        // fills every empty serialized field of the tree's components
        static void fill(GameObject _object, int _depth, HashSet<(Component, string)> _keepEmpty)
        {
            if (_depth > gMaxFillDepth) { return; }
            foreach (Component kComponent in _object.components.ToArray())
            {
                if (kComponent is Transform) { continue; }
                foreach (FieldInfo kField in fields(kComponent.GetType()).Where(isSerialized))
                {
                    if (kField.GetValue(kComponent) != null || _keepEmpty.Contains((kComponent, kField.Name))) { continue; }
                    Type kType = kField.FieldType;
                    if (kType.IsArray) { kField.SetValue(kComponent, Array.CreateInstance(kType.GetElementType(), 0)); }
                    else if (kType.IsGenericType && kType.GetGenericTypeDefinition() == typeof(List<>)) { kField.SetValue(kComponent, Activator.CreateInstance(kType)); }
                    else if (kType == typeof(string)) { kField.SetValue(kComponent, string.Empty); }
                    else if (typeof(Component).IsAssignableFrom(kType) && _object.GetComponent(kType) != null)
                    {
                        kField.SetValue(kComponent, _object.GetComponent(kType));
                    }
                    else if (typeof(Object).IsAssignableFrom(kType) && kType.IsAbstract == false)
                    {
                        kField.SetValue(kComponent, child(_object, kField.Name, kType, Type.EmptyTypes));
                    }
                }
            }
            foreach (Transform kChild in _object.transform.vChildren.ToArray()) { fill(kChild.gameObject, _depth + 1, _keepEmpty); }
        }

        //-------------------------------------------------------------------
        internal static Object blankAsset(Type _type, string _name)
        {
            Object kAsset = (Object)Activator.CreateInstance(_type == typeof(Object) ? typeof(Texture) : _type, true);
            kAsset.name = _name;
            return kAsset;
        }

        static object parse(Type _type, string _value)
        {
            float[] kNumbers() => _value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(_text => float.Parse(_text, CultureInfo.InvariantCulture)).ToArray();

            if (_type == typeof(string)) { return _value; }
            if (_type == typeof(bool)) { return bool.Parse(_value); }
            if (_type.IsEnum) { return Enum.Parse(_type, _value); }
            if (_type == typeof(Vector2)) { float[] k = kNumbers(); return new Vector2(k[0], k[1]); }
            if (_type == typeof(Vector3)) { float[] k = kNumbers(); return new Vector3(k[0], k[1], k.Length > 2 ? k[2] : 0f); }
            return Convert.ChangeType(_value, _type, CultureInfo.InvariantCulture);
        }

        internal static Type findType(string _name)
        {
            if (gTypes.TryGetValue(_name, out Type kType)) { return kType; }
            string kNested = _name.Replace('.', '+');
            kType = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(_assembly => { try { return _assembly.GetTypes(); } catch (ReflectionTypeLoadException kError) { return kError.Types.Where(_t => _t != null); } })
                .FirstOrDefault(_type => typeof(Component).IsAssignableFrom(_type) && (_type.Name == _name || _type.FullName == _name || _type.FullName == kNested || _type.FullName.EndsWith("+" + kNested)));
            if (kType == null) { throw new InvalidDataException("no component type " + _name); }
            gTypes[_name] = kType;
            return kType;
        }
    }
}
