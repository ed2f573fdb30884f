// Stands in for the Unity player's scenes: for each of the five scenes, the game's objects at its root as the scene
// holds them (each component on a GameObject named after it or after the name the code finds it by), the
// references between them, the popups and pages it holds inactive, the prefabs the code instantiates, and the
// animation clips whose events the game relies on. The game's types are reached by name, so a scene holds what the
// build holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Scenes
    {
        private const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The scene being built: its root objects in waking order, whether the scene holds each one active, and
        // every game component placed in it (with those of the objects kept from earlier scenes).
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<bool> rootActive = new List<bool>();
        private static readonly List<Component> placed = new List<Component>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static void Build(string sceneName)
        {
            roots.Clear();
            rootActive.Clear();
            placed.Clear();
            Root("EventSystem", "EventSystem");
            Camera camera = Root("Main Camera", "Camera").GetComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            switch (sceneName)
            {
                case "StoryBoard":
                    StoryBoard();
                    break;
            }
            LinkSingles();
            foreach (GameObject go in roots)
            {
                PlayClips(go);
            }
            for (int i = 0; i < roots.Count; i++)
            {
                if (rootActive[i])
                {
                    roots[i].SetActive(true);
                }
            }
        }

        // ---- StoryBoard: the logo, the story, the first requests, then the Map loads ----

        private static void StoryBoard()
        {
            Managers();
            GameObject loading = Root("LoadingGame", "LoadingGame");

            GameObject story = Root("StoryHandler", "StoryHandler", "Animator");
            Animator storyAnimator = story.GetComponent<Animator>();
            // The story's animator starts with CustomStart, which enables it.
            storyAnimator.enabled = false;
            Set("StoryHandler", "StoryAnimator", storyAnimator);
            Set("StoryHandler", "loadingObject", loading);
            // A tap anywhere on the story skips the typing.
            Collider(story, new Vector2(2f * 5f * Screen.width / Screen.height, 10f));
            Component first = Root("FirstDialogue", "AutoType").GetComponent(GameType("AutoType"));
            Component second = Root("SecondDialogue", "AutoType").GetComponent(GameType("AutoType"));
            Set(first, "state", EnumValue("STORY_STATE", "FIRST_DIALOGUE"));
            Set(second, "state", EnumValue("STORY_STATE", "SECOND_DIALOGUE"));
            Set("StoryHandler", "firstDialgue", first);
            Set("StoryHandler", "secondDialogue", second);

            Set("StoryHandler", "languageSelect", Hidden("LanguageSelect", "LanguageSelectionHandler"));
            Set("StoryHandler", "modApkUI", Hidden("ModApkUI", "AntiHackUI"));
            Hidden("ConnectionErrorPopup", "ConnectionErrorPopup");
            Hidden("ForceUpdatePopUp", "ForceUpdatePopUp");
            Hidden("BlockedUiPopup", "BlockedUiPopup");

            Root("FenvotroLogoHandler", "FenvotroLogoHandler");
        }

        // The managers every scene holds: the ones kept across scenes are made once.
        private static void Managers()
        {
            Once("HttpRequestHandler", "HttpRequestHandler");
            Once("CustomAnalytics", "CustomAnalytics");
            GameObject localise = Root("Localise", "Localise");
            Set("Localise", "EnglishFont", Resources.Load<Font>("Fonts/EnglishFont"));
            Set("Localise", "hindiFont", Resources.Load<Font>("Fonts/HindiFont"));
            Sounds(Root("SoundManager", "SoundManager"));
            Root("SceneLoader", "SceneLoader");
            Root("AdsManager", "AdsManager");
            Pooling(Root("GameObjectPooling", "GameObjectPooling"));
        }

        // SoundManager's list: a Sound for every SOUND, each with its clip and its own AudioSource; the
        // backgrounds loop as music.
        private static void Sounds(GameObject soundObject)
        {
            Type soundType = GameType("Sound");
            Component manager = soundObject.GetComponent(GameType("SoundManager"));
            if (soundType == null || manager == null)
            {
                return;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(soundType));
            foreach (object name in System.Enum.GetValues(GameType("SOUND")))
            {
                if ((int)name < 0)
                {
                    continue;
                }
                string text = name.ToString();
                bool music = text == "MAP_BG" || text == "SUPERMARKET_BG" || text == "STORY_BAGROUND";
                object sound = Activator.CreateInstance(soundType, true);
                Set(sound, "name", name);
                Set(sound, "clips", new[] { Resources.Load<AudioClip>("Sounds/" + text) });
                Set(sound, "source", soundObject.AddComponent<AudioSource>());
                Set(sound, "type", EnumValue("SOUND_TYPE", music ? "MUSIC" : "SFX"));
                Set(sound, "Loop", music || text == "BIRD");
                Set(sound, "volume", 1f);
                Set(sound, "Pitch", 1f);
                list.Add(sound);
            }
            Set(manager, "Sounds", list);
        }

        // GameObjectPooling's prefabs.
        private static void Pooling(GameObject pooling)
        {
            Component pool = pooling.GetComponent(GameType("GameObjectPooling"));
            if (pool == null)
            {
                return;
            }
            Set(pool, "TodoTaskItemPrefeb", Prefab("TaskItem", "TaskItemUI"));
            Set(pool, "achivementItem", Prefab("AchivementItem", "AchivementUI"));
            Set(pool, "ticker", PrefabComponent("Ticker", "Ticker"));
            Set(pool, "seed", PrefabComponent("Seeds", "Seeds"));
            Set(pool, "effect", PrefabComponent("XPEffect", "XPEffect"));
            Set(pool, "saleProfileUI", PrefabComponent("SaleProfileUI", "SaleProfileUI"));
        }

        // ---- building blocks ----

        // The game's (or the engine's) type of that name, null while the build does not hold it.
        internal static Type GameType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                type = Host.FindType(name);
                types[name] = type;
            }
            return type;
        }

        private static object EnumValue(string typeName, string member)
        {
            Type type = GameType(typeName);
            return type == null ? null : System.Enum.Parse(type, member);
        }

        // A root object the scene holds active, with its components (those the build holds). It wakes once the
        // whole scene is in place, in the order of the calls.
        private static GameObject Root(string name, params string[] componentNames)
        {
            return Make(name, true, componentNames);
        }

        // A root object the scene holds inactive (a popup or a page the code shows).
        private static GameObject Hidden(string name, params string[] componentNames)
        {
            return Make(name, false, componentNames);
        }

        // An object kept across scenes (DontDestroyOnLoad): made only when none of its kind exists yet.
        private static GameObject Once(string name, string componentName)
        {
            Type type = GameType(componentName);
            if (type == null)
            {
                return null;
            }
            UnityEngine.Object existing = UnityEngine.Object.FindObjectOfType(type);
            if (existing != null)
            {
                placed.Add((Component)existing);
                return ((Component)existing).gameObject;
            }
            return Make(name, true, new[] { componentName });
        }

        private static GameObject Make(string name, bool active, string[] componentNames)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            AddComponents(go, componentNames);
            roots.Add(go);
            rootActive.Add(active);
            return go;
        }

        // A child object under a scene object, active, with its components.
        private static GameObject Child(GameObject parent, string name, params string[] componentNames)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            AddComponents(go, componentNames);
            return go;
        }

        private static void AddComponents(GameObject go, string[] componentNames)
        {
            foreach (string componentName in componentNames)
            {
                Type type = GameType(componentName);
                if (type == null)
                {
                    continue;
                }
                Component c = go.GetComponent(type) ?? go.AddComponent(type);
                if (c != null && !placed.Contains(c))
                {
                    placed.Add(c);
                }
            }
        }

        // A prefab (an asset outside the scene, its scripts asleep until Instantiate copies it) with its components.
        private static GameObject Prefab(string name, params string[] componentNames)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/" + name);
            foreach (string componentName in componentNames)
            {
                Type type = GameType(componentName);
                if (type != null && prefab.GetComponent(type) == null)
                {
                    prefab.AddComponent(type);
                }
            }
            PlayClips(prefab);
            return prefab;
        }

        // The component of a prefab, for a field that holds the prefab by its script.
        private static Component PrefabComponent(string name, string componentName)
        {
            Type type = GameType(componentName);
            return type == null ? null : Prefab(name, componentName).GetComponent(type);
        }

        // The scene's first component of that type.
        private static Component Get(string componentName)
        {
            Type type = GameType(componentName);
            if (type == null)
            {
                return null;
            }
            foreach (Component c in placed)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        private static GameObject Find(string rootName)
        {
            foreach (GameObject go in roots)
            {
                if (go.name == rootName)
                {
                    return go;
                }
            }
            return null;
        }

        // Sets a field (or property) of the scene's component of that type, as the scene's data holds it.
        private static void Set(string componentName, string field, object value)
        {
            Component c = Get(componentName);
            if (c != null)
            {
                Set(c, field, value);
            }
        }

        private static void Set(object target, string field, object value)
        {
            if (target == null || value == null)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, AllFields);
                if (f != null)
                {
                    if (f.FieldType.IsInstanceOfType(value))
                    {
                        f.SetValue(target, value);
                    }
                    else if (f.FieldType == typeof(GameObject) && value is Component)
                    {
                        f.SetValue(target, ((Component)value).gameObject);
                    }
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && value is GameObject)
                    {
                        f.SetValue(target, ((GameObject)value).GetComponent(f.FieldType));
                    }
                    return;
                }
                PropertyInfo p = t.GetProperty(field, AllFields);
                if (p != null && p.CanWrite && p.PropertyType.IsInstanceOfType(value))
                {
                    p.SetValue(target, value);
                    return;
                }
            }
        }

        // A 2D collider the player taps, a box of that size at the object's position.
        private static BoxCollider2D Collider(GameObject go, Vector2 size)
        {
            BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
            box.size = size;
            return box;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // Each serialized field of a game component type left empty gets the scene's one component of that type,
        // as the scene's reference would hold it (two of a type are wired by hand above).
        private static void LinkSingles()
        {
            Assembly game = GameType("StoryHandler") != null ? GameType("StoryHandler").Assembly : null;
            foreach (Component c in placed.ToArray())
            {
                if (c == null || c.GetType().Assembly != game)
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(AllFields))
                    {
                        if (!IsSerialized(f) || !typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != game)
                        {
                            continue;
                        }
                        UnityEngine.Object current = f.GetValue(c) as UnityEngine.Object;
                        if (current != null)
                        {
                            continue;
                        }
                        Component single = null;
                        int count = 0;
                        foreach (Component other in placed)
                        {
                            if (other != null && f.FieldType.IsInstanceOfType(other))
                            {
                                single = other;
                                count++;
                            }
                        }
                        if (count == 1)
                        {
                            f.SetValue(c, single);
                        }
                    }
                }
            }
        }

        // ---- animation events ----

        // The clips whose events the game relies on. Each row: the component whose object holds the animator (the
        // component's Animator field, when it names one, is that animator), the animator parameter and its value
        // that play the clip (null: the clip it plays once enabled), the time of the event in the clip, and the
        // method the event calls on the object (or the object, a GameObject field of the component, that the clip
        // shows).
        private static readonly ClipEvent[] clipEvents =
        {
            // The logo's clip; at its end the story starts.
            new ClipEvent("FenvotroLogoHandler", null, null, 0, 3f, "fenvotroLogoCompleted"),
            // The story: CustomStart enables its animator; the State parameter moves it from one part to the next.
            new ClipEvent("StoryHandler", "StoryAnimator", "State", 0, 2f, "startFirstDialgue"),
            new ClipEvent("StoryHandler", "StoryAnimator", "State", 1, 1.5f, "startSecondDialgue"),
            new ClipEvent("StoryHandler", "StoryAnimator", "State", 3, 0.5f, "+languageSelect"),
            // The mall's shutter: it opens (open 1), or closes (open 2) and then the next scene loads.
            new ClipEvent("LoadinShutter", "loadingAnimator", "open", 1, 1f, "shutterOPenCompleted"),
            new ClipEvent("LoadinShutter", "loadingAnimator", "open", 2, 0.2f, "closeTextEnable"),
            new ClipEvent("LoadinShutter", "loadingAnimator", "open", 2, 1f, "shutterClosed"),
            // The day's challenge popup: the customers come once its transition is over.
            new ClipEvent("ObjectiveAnimationListner", null, null, 0, 2f, "transitionCompleted"),
            // A star of the day's result, once received, adds its sub-XP.
            new ClipEvent("StarHandler", "starHandler", "Recieved", 1, 0.5f, "addSubXp"),
            // The lucky wheel's prize, shown, is awarded at the end of its clip.
            new ClipEvent("GiftItemUI", null, null, 0, 1.5f, "animOver"),
            // One-shot effects remove themselves at their end.
            new ClipEvent("UIEffectHandler", "animator", null, 0, 1f, "effectComletedDestroyTheobject"),
        };

        // The clips of the table that belong to the object's components.
        internal static List<ClipEvent> ClipsFor(GameObject go)
        {
            List<ClipEvent> clips = new List<ClipEvent>();
            foreach (ClipEvent clip in clipEvents)
            {
                Type type = GameType(clip.component);
                if (type != null && go.GetComponent(type) != null)
                {
                    clips.Add(clip);
                }
            }
            return clips;
        }

        // Gives an object whose components have clips in the table its animator (the one the component's field
        // names) and the player of those clips; then the objects under it.
        private static void PlayClips(GameObject go)
        {
            foreach (ClipEvent clip in ClipsFor(go))
            {
                Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
                if (clip.animatorField != null)
                {
                    Set(go.GetComponent(GameType(clip.component)), clip.animatorField, animator);
                }
                if (go.GetComponent<AnimationClips>() == null)
                {
                    go.AddComponent<AnimationClips>();
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                PlayClips(go.transform.GetChild(i).gameObject);
            }
        }
    }

    public sealed class ClipEvent
    {
        public readonly string component;
        public readonly string animatorField;
        public readonly string parameter;
        public readonly int value;
        public readonly float time;
        public readonly string method;

        public ClipEvent(string component, string animatorField, string parameter, int value, float time, string method)
        {
            this.component = component;
            this.animatorField = animatorField;
            this.parameter = parameter;
            this.value = value;
            this.time = time;
            this.method = method;
        }
    }

    // Plays an animator's clips as Unity would for their events: while the animator is enabled on an active object,
    // the clip of its current state runs from the moment the state is entered, and each event of the clip calls its
    // method on the animator's object at its time ("+field" shows the object the component's field holds).
    public class AnimationClips : MonoBehaviour
    {
        private Animator animator;
        private List<ClipEvent> clips;
        private readonly List<ClipEvent> fired = new List<ClipEvent>();
        private bool playing;
        private int[] values;
        private float entered;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            clips = Scenes.ClipsFor(gameObject);
        }

        private void Update()
        {
            if (animator == null || !animator.enabled || !animator.gameObject.activeInHierarchy)
            {
                playing = false;
                return;
            }
            int[] current = new int[clips.Count];
            for (int i = 0; i < clips.Count; i++)
            {
                current[i] = clips[i].parameter == null ? 0 : animator.GetInteger(clips[i].parameter);
            }
            if (!playing || !Same(current, values))
            {
                playing = true;
                values = current;
                entered = Time.time;
                fired.Clear();
            }
            for (int i = 0; i < clips.Count; i++)
            {
                ClipEvent clip = clips[i];
                if (current[i] != clip.value || fired.Contains(clip) || Time.time - entered < clip.time)
                {
                    continue;
                }
                fired.Add(clip);
                if (clip.method.StartsWith("+"))
                {
                    Show(clip.method.Substring(1));
                }
                else
                {
                    animator.gameObject.SendMessage(clip.method, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static bool Same(int[] a, int[] b)
        {
            if (b == null || a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        private void Show(string field)
        {
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.gameObject != gameObject)
                {
                    continue;
                }
                FieldInfo f = mb.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                GameObject shown = f != null ? f.GetValue(mb) as GameObject : null;
                if (shown != null)
                {
                    shown.SetActive(true);
                }
            }
        }
    }
}
