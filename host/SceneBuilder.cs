/*
 * Builds scenes, prefabs and assets from JSON in three passes per tree. BuildTree first creates
 * every object, registering it by path and queuing each component's field JSON. It then lets
 * Json.NET populate those fields, with ObjectReference turning reference strings into objects
 * through Resolve. Last, Fill gives every still-empty field its Unity default or a placeholder.
 * Prefabs and assets are built on demand inside Engine.BuildingAssets and cached by name; because
 * a reference met while populating can start such a build, BuildTree saves and restores its
 * per-tree state. Components of scene trees accumulate in kept, where Placeholder finds a scene's
 * one manager of a type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds scenes and prefabs as Unity deserializes them, from src/Resources: Scenes/NAME.json, Prefabs/NAME.json,
    /// Assets/NAME.json (ScriptableObjects). An object is {name, active, pos, rot, scale, tag, layer, components, children};
    /// {"include": "FILE"} stands for the objects of a file under Scenes/. Components map a type name to its field values (or to a file under Scenes/ that holds them). In a value, "@path" names a scene object ("@path#Type" its component) (or one inside the
    /// same prefab), "&amp;Name" a prefab, "$Name" an asset, any other string a placeholder asset (sprite, clip...).
    /// Fields left empty get what Unity gives them: empty strings, arrays and lists, new [Serializable] objects, and
    /// for engine references a placeholder child named "Owner.field"; a game component field gets the scene's own
    /// object of that type, or stays empty.
    /// </summary>
    public class SceneBuilder
    {
        readonly string root;
        /// <summary>
        /// Game types are searched before engine types, so a game type wins over an engine type
        /// with the same short name.
        /// </summary>
        readonly Assembly[] assemblies = { typeof(GameManager).Assembly, typeof(Object).Assembly };
        /// <summary>
        /// Each prefab is built once per builder, and every "&amp;Name" reference after that shares
        /// the same object.
        /// </summary>
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<string, ScriptableObject> assets = new Dictionary<string, ScriptableObject>();
        /// <summary>
        /// Only successful lookups are cached; an unknown name is searched again each time.
        /// </summary>
        readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        /// <summary>
        /// Pairs of (object, field name) that a JSON document named, even with null. Fill leaves
        /// these alone, so an explicit null stays null.
        /// </summary>
        readonly HashSet<(object, string)> explicitFields = new HashSet<(object, string)>();
        /// <summary>
        /// Path to object for the tree being built, swapped per BuildTree so "@" references resolve
        /// only inside the current scene or prefab.
        /// </summary>
        Dictionary<string, GameObject> paths = new Dictionary<string, GameObject>();
        List<Component> declared = new List<Component>();
        /// <summary>
        /// Components of scene trees only, kept across builds so later scenes can still find a
        /// manager.
        /// </summary>
        readonly List<Component> kept = new List<Component>();
        readonly JsonSerializer json;
        /// <summary>
        /// Depth of nested prefab or asset builds. While it is above zero, nothing is wired to
        /// scene managers and nothing is added to kept.
        /// </summary>
        int inPrefab;

        public SceneBuilder(string resources)
        {
            root = resources;
            // Replace makes JSON values overwrite objects and lists that a constructor created,
            // instead of merging into them.
            json = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new UnityContract(),
                Converters = { new ObjectReference(this) },
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            });
        }

        public void Build(string scene)
        {
            var doc = JObject.Parse(File.ReadAllText(Path.Combine(root, "Scenes", scene + ".json")));
            // Engine gets an ordering that puts GameManager components before all others. The
            // loading scope closes only after the whole tree, fields included, is built.
            using (Engine.LoadingScene(list => list.OrderBy(c => c is GameManager ? 0 : 1)))
                BuildTree((JArray)doc["objects"]);
        }

        GameObject BuildTree(JArray objects)
        {
            var savedPaths = paths; var savedDeclared = declared;
            // The previous tree's state is saved because BuildTree nests. A field naming a prefab
            // builds that prefab while this tree is still being populated, and its paths must not
            // mix with the scene's.
            paths = new Dictionary<string, GameObject>(); declared = new List<Component>();
            var pending = new List<(Component, JObject)>();
            GameObject first = null;
            // An {"include": FILE} entry is replaced by the objects listed in that Scenes file;
            // other entries pass through as they are.
            foreach (JObject o in objects.SelectMany(o => o["include"] is JToken inc ? (JArray)JToken.Parse(File.ReadAllText(Path.Combine(root, "Scenes", (string)inc))) : new JArray(o)))
            {
                var go = Create(o, null, "", pending);
                // The first top-level object is returned; for a prefab, that is its root.
                first ??= go;
            }
            // Fields are set only after every object exists, so "@" references may point forward
            // in the file. A component whose fields fail is reported under its name, and the build
            // goes on.
            foreach (var (c, fields) in pending)
                try { Populate(c, fields); }
                catch (Exception e) { Engine.Report(new InvalidOperationException(c.name + ": " + e.Message, e)); }
            // Defaults come last, after all populates, so explicitly set fields are known and
            // every declared component is there for manager lookups.
            foreach (var c in declared.ToList()) Fill(c, c.gameObject, c.gameObject.name, 0);
            // Prefab components stay out of kept, so Placeholder never picks a prefab's component
            // as a scene's only manager.
            if (inPrefab == 0) kept.AddRange(declared);
            paths = savedPaths; declared = savedDeclared;
            return first;
        }

        GameObject Create(JObject o, Transform parent, string prefix, List<(Component, JObject)> pending)
        {
            string name = (string)o["name"];
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            string path = prefix + name;
            paths[path] = go;
            // An object is registered under its full path and under every suffix of it:
            // "UI/Panel/Close" is also "Panel/Close" and "Close". Full paths overwrite, while
            // TryAdd keeps the first object for a shared suffix.
            for (int i = path.IndexOf('/'); i >= 0; i = path.IndexOf('/', i + 1)) paths.TryAdd(path.Substring(i + 1), go);
            // z is optional and defaults to 0. Scale always keeps z at 1, and rot is a single
            // angle about z in degrees.
            if (o["pos"] is JArray p) go.transform.localPosition = new Vector3((float)p[0], (float)p[1], p.Count > 2 ? (float)p[2] : 0);
            if (o["scale"] is JArray s) go.transform.localScale = new Vector3((float)s[0], (float)s[1], 1);
            if (o["rot"] != null) go.transform.localEulerAngles = new Vector3(0, 0, (float)o["rot"]);
            if (o["tag"] != null) go.tag = (string)o["tag"];
            if (o["layer"] != null) go.layer = LayerMask.NameToLayer((string)o["layer"]);
            if (o["components"] is JObject comps)
                foreach (var prop in comps.Properties())
                {
                    var type = FindType(prop.Name);
                    // Every GameObject already has a Transform, so listing one reuses it instead
                    // of adding a component.
                    var c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    declared.Add(c);
                    // The fields come inline or from a file under Scenes/. Any other value adds
                    // the component with no fields queued.
                    if (prop.Value is JObject fields) pending.Add((c, fields));
                    else if (prop.Value.Type == JTokenType.String) pending.Add((c, JObject.Parse(File.ReadAllText(Path.Combine(root, "Scenes", (string)prop.Value)))));
                }
            if (o["children"] is JArray children)
                foreach (JObject child in children) Create(child, go.transform, path + "/", pending);
            // Deactivation waits until the whole subtree and its components exist. Objects without
            // "active" stay active.
            if (o["active"] != null && !(bool)o["active"]) go.SetActive(false);
            return go;
        }

        void Populate(object target, JObject fields)
        {
            // Every key, even one set to null, is marked explicit before Json.NET writes it.
            foreach (var prop in fields.Properties()) explicitFields.Add((target, prop.Name));
            using var reader = fields.CreateReader();
            json.Populate(reader, target);
        }

        public Type FindType(string name)
        {
            if (types.TryGetValue(name, out var known)) return known;
            foreach (var a in assemblies)
            {
                // An exact full name is tried first, then the first type whose short name or
                // dotted nested name matches. "Dalsaza.Client.Sound.SoundController.SoundCategory"
                // finds the nested type written "SoundController+SoundCategory".
                var t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName.Replace('+', '.') == name);
                if (t != null) return types[name] = t;
            }
            throw new InvalidOperationException("Unknown type " + name);
        }

        // ---- references ----
        internal object Resolve(string s, Type type)
        {
            if (s.StartsWith("@"))
            {
                var parts = s.Substring(1).Split('#');
                if (!paths.TryGetValue(parts[0], out var go)) throw new InvalidOperationException("No object " + s);
                // "@UI/Score#Text" finds the object at "UI/Score" and returns its Text component.
                // Without "#Type", the field's own type decides what is returned.
                return As(go, parts.Length > 1 ? FindType(parts[1]) : type);
            }
            if (s.StartsWith("&")) return As(Prefab(s.Substring(1)), type);
            if (s.StartsWith("$")) return Asset(s.Substring(1), type);
            // Any other string makes a new instance of the field's type, named by that string.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = s;
            return placeholder;
        }
        static object As(GameObject go, Type type)
        {
            // A GameObject or Object field gets the object itself, and a Transform field gets its
            // transform. Any other type must be a component on it, or the build throws with both
            // names.
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            return go.GetComponent(type) ?? throw new InvalidOperationException(go.name + " has no " + type.Name);
        }

        public GameObject Prefab(string name)
        {
            if (prefabs.TryGetValue(name, out var go)) return go;
            var doc = JObject.Parse(File.ReadAllText(Path.Combine(root, "Prefabs", name + ".json")));
            // The prefab is built as an asset, and it is cached only once its build has returned.
            return prefabs[name] = AsPrefab(() => BuildTree(new JArray(doc)));
        }

        /// <summary>Builds outside the scene: the objects are assets and wire only to their own parts.</summary>
        T AsPrefab<T>(Func<T> build)
        {
            // The finally keeps inPrefab right even when the build throws, and the using closes
            // the asset scope afterwards.
            using (Engine.BuildingAssets())
            {
                inPrefab++;
                try { return build(); }
                finally { inPrefab--; }
            }
        }

        public ScriptableObject Asset(string name, Type type)
        {
            if (assets.TryGetValue(name, out var so)) return so;
            var doc = JObject.Parse(File.ReadAllText(Path.Combine(root, "Assets", name + ".json")));
            // A "type" in the file wins over the field's type, so a field of a base type can hold
            // a subclass asset.
            so = ScriptableObject.CreateInstance(doc["type"] != null ? FindType((string)doc["type"]) : type);
            so.name = name;
            // The asset is cached before its fields are read, so a reference back to it by name
            // while populating resolves to this same instance.
            assets[name] = so;
            if (doc["fields"] is JObject fields) Populate(so, fields);
            // With no owner, empty engine-reference fields on assets get no placeholder child.
            Fill(so, null, name, 0);
            return so;
        }

        // ---- what Unity's deserialization leaves in empty fields ----
        void Fill(object obj, GameObject owner, string ownerName, int depth)
        {
            // The depth cap ends recursion through nested [Serializable] data and lists.
            if (depth > 6) return;
            // A component's panels ("root", "panel", "...Panel", "...Obj", "..._obj" objects) sit side by side on it; the
            // fields declared after a panel are its contents, so hiding the panel hides them.
            GameObject panel = null;
            foreach (var f in Engine.SerializedFields(obj.GetType()))
            {
                // With fields root, title and closeBtn, root is made on the owner, and the title
                // and closeBtn placeholders go under root. The next panel field goes back on the
                // owner.
                bool isPanel = obj is Component && f.FieldType == typeof(GameObject) && (f.Name == "root" || f.Name == "panel" || f.Name.EndsWith("Panel") || f.Name.EndsWith("Obj") || f.Name.EndsWith("_obj"));
                var parent = isPanel || panel == null ? owner : panel;
                var name = ownerName + "." + f.Name;
                var v = f.GetValue(obj);
                var t = f.FieldType;
                // A field counts as set when JSON named it or when it holds a live value; a
                // destroyed Unity object tests false and counts as empty. Set values are walked
                // for nested data, not replaced.
                if (explicitFields.Contains((obj, f.Name)) || v != null && !(v is Object u && !u)) Descend(v, parent, name, depth);
                else if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (typeof(Object).IsAssignableFrom(t) && f.Name == "prefab" && obj.GetType().Name.StartsWith("ObjectPool"))
                    f.SetValue(obj, AsPrefab(() => Placeholder(t, new GameObject("Prefabs"), name, 0)));
                else if (typeof(Object).IsAssignableFrom(t)) f.SetValue(obj, Placeholder(t, parent, name, depth));
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    // The non-public constructor is allowed. The new object is filled one level
                    // deeper, under the same parent.
                    var inst = Activator.CreateInstance(t, true);
                    f.SetValue(obj, inst);
                    Fill(inst, parent, name, depth + 1);
                }
                // The panel is read after the field was handled, so it is the JSON value or the
                // placeholder just made.
                if (isPanel) panel = f.GetValue(obj) as GameObject;
            }
        }
        void Descend(object v, GameObject owner, string name, int depth)
        {
            // Unity objects and strings are leaves.
            if (v == null || v is Object || v is string) return;
            var t = v.GetType();
            // Lists and arrays of non-primitive elements are walked element by element, with the
            // index appended to the name: "Owner.items0", "Owner.items1".
            if (v is IList list && !(t.GetElementType() ?? t.GetGenericArguments().FirstOrDefault() ?? typeof(object)).IsPrimitive)
            {
                int i = 0;
                foreach (var e in list) Descend(e, owner, name + i++, depth + 1);
            }
            else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)) Fill(v, owner, name, depth + 1);
        }

        /// <summary>
        /// Abstract engine types map to a concrete component that AddComponent can create.
        /// </summary>
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            [typeof(Collider2D)] = typeof(BoxCollider2D),
            [typeof(UnityEngine.UI.Graphic)] = typeof(UnityEngine.UI.Image),
            [typeof(TMPro.TMP_Text)] = typeof(TMPro.TextMeshProUGUI),
            [typeof(Renderer)] = typeof(SpriteRenderer),
        };

        Object Placeholder(Type t, GameObject owner, string name, int depth)
        {
            // A game component is the scene's one object of that type (a manager), else, on a component's own field,
            // a placeholder (a widget); deeper down (data that points back at run time) it stays empty, as do assets.
            if (t.Assembly == typeof(GameManager).Assembly && typeof(Component).IsAssignableFrom(t))
            {
                if (inPrefab == 0)
                {
                    // Destroyed components from earlier scenes drop out through Unity's null test.
                    // Exactly one match is used; none or several fall through.
                    var real = declared.Concat(kept).Where(c => t.IsInstanceOfType(c) && c).Distinct().ToList();
                    if (real.Count == 1) return real[0];
                }
                // Below the top level, an unmatched game component stays null.
                if (depth > 0) return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                // Assets have no owner, and placeholders stop more than two levels down.
                if (owner == null || depth > 2) return null;
                var go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
                // A Collider2D field gets a BoxCollider2D, for example. The new component is
                // itself filled one level deeper.
                var c = go.AddComponent(concrete.TryGetValue(t, out var ct) ? ct : t);
                Fill(c, go, name, depth + 1);
                return c;
            }
            // Other Unity objects, such as sprites or clips, get a bare instance named after the
            // field path; abstract ones stay null.
            if (t.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        /// <summary>Unity's field rules for JSON: public or [SerializeField] fields, no properties.</summary>
        class UnityContract : DefaultContractResolver
        {
            /// <summary>
            /// For Unity objects and [Serializable] non-System classes, the members are exactly
            /// Engine.SerializedFields; every other type keeps Json.NET's default members.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type t) =>
                typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && t.Namespace != "System"
                    ? Engine.SerializedFields(t).Cast<MemberInfo>().ToList() : base.GetSerializableMembers(t);
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
            {
                var p = base.CreateProperty(m, ms);
                // Forcing both flags lets Json.NET write private [SerializeField] fields.
                p.Readable = p.Writable = true;
                return p;
            }
        }

        class ObjectReference : JsonConverter
        {
            readonly SceneBuilder b;
            public ObjectReference(SceneBuilder b) { this.b = b; }
            /// <summary>
            /// Every value typed as a UnityEngine.Object passes through here, so reference strings
            /// never reach Json.NET's default handling.
            /// </summary>
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType == JsonToken.Null) return null;
                if (r.TokenType == JsonToken.String) return b.Resolve((string)r.Value, t);
                // An inline ScriptableObject: {"type":..., fields...}
                var o = JObject.Load(r);
                var so = ScriptableObject.CreateInstance(o["type"] != null ? b.FindType((string)o["type"]) : t);
                // "type" is removed so it is not read as a field. The inline asset is not cached
                // and is filled at depth 1, named after the field type.
                o.Remove("type");
                b.Populate(so, o);
                b.Fill(so, null, t.Name, 1);
                return so;
            }
            /// <summary>
            /// Reading only; the builder never writes JSON back.
            /// </summary>
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
        }
    }
}
