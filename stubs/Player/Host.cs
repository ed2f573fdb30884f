// Stands in for the Unity player: points the game at this machine's data folder and server, gives
// each scene its objects (Scenes), loads the first scene and runs frames with the player's input.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public class Host : IDisposable
    {
        public const string DefaultServerUrl = "http://127.0.0.1:5080/";

        public GameServer.Server Server { get; private set; }
        public string DataFolder { get; private set; }
        public string ServerUrl { get; private set; }

        /// <summary>
        /// Sets the data folder and the server address (starting the server stand-in in-process on
        /// <paramref name="port"/> when no address is given, 0 taking a free port, and keeping its state in
        /// <paramref name="serverState"/> where one is given), loads scene 0.
        /// </summary>
        public static Host Start(string dataFolder, string serverUrl, int port = 5080, string serverState = null)
        {
            Host host = new Host();
            FrameDriver.Reset();
            host.DataFolder = dataFolder ?? Environment.GetEnvironmentVariable("GAME_DATA")
                ?? System.IO.Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
            Directory.CreateDirectory(host.DataFolder);
            Environment.SetEnvironmentVariable("GAME_DATA", host.DataFolder);
            host.ServerUrl = serverUrl ?? Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (host.ServerUrl == null)
            {
                host.Server = GameServer.Server.Start(port, serverState);
                host.ServerUrl = host.Server.Url;
                // On this machine the server's clock runs with the game's (simulated time), from no earlier than it ended.
                GameServer.State state = host.Server.Api.State;
                long ahead = Math.Max(state.Clock(), state.ClockEnd) - Util.deviceMillis();
                state.Clock = () => Util.deviceMillis() + ahead;
            }
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", host.ServerUrl);
            SceneManager.HostSceneBuilder = Scenes.Build;
            SceneManager.LoadScene(0);
            FrameDriver.Step();
            return host;
        }

        /// <summary>
        /// One line of input: "tap OBJECT", "drag OBJECT OBJECT", "press COMPONENT.METHOD [ARG] [on OBJECT]",
        /// "type OBJECT TEXT", "wait SECONDS"; '#' starts a comment. OBJECT is a name, a path of names ("Parent/Child") or either
        /// with "#N" for the Nth object of that name; a word with spaces is given in double quotes. Returns
        /// what the player is told, or null.
        /// </summary>
        public string Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return null;
            }
            List<string> words = Words(line);
            switch (words[0])
            {
                case "tap":
                    return Tap(words[1]) ? null : "no object named " + words[1];
                case "drag":
                    return Drag(words[1], words[2]) ? null : "no object named " + words[1] + " or " + words[2];
                case "press":
                    int dot = words[1].LastIndexOf('.');
                    int on = words.IndexOf("on", 2);
                    string argument = words.Count > 2 && on != 2 ? words[2] : null;
                    return Press(words[1].Substring(0, dot), words[1].Substring(dot + 1), argument, on > 0 ? words[on + 1] : null);
                case "type":
                    return TypeText(words[1], words[2]) ? null : "no text field named " + words[1];
                case "wait":
                    FrameDriver.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return null;
                default:
                    return "unknown command " + words[0];
            }
        }

        // The line's words, split at spaces; a word in double quotes keeps its spaces.
        private static List<string> Words(string line)
        {
            List<string> words = new List<string>();
            foreach (Match word in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
            {
                words.Add(word.Groups[1].Success ? word.Groups[1].Value : word.Groups[2].Value);
            }
            return words;
        }

        /// <summary>
        /// The scene's object that <paramref name="name"/> names: a name or a path of names ("Parent/Child"), and
        /// "#N" after it for the Nth of the objects it fits (1 the first); inactive ones only when asked for.
        /// </summary>
        public static GameObject FindObject(string name, bool includeInactive)
        {
            int index = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
            {
                name = name.Substring(0, hash);
            }
            string[] path = name.Split('/');
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(includeInactive))
            {
                Transform at = t;
                int i = path.Length - 1;
                while (i >= 0 && at != null && at.name == path[i])
                {
                    at = at.parent;
                    i--;
                }
                if (i < 0 && --index == 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>A press of the mouse at the named object's screen point for one frame.</summary>
        public bool Tap(string objectName)
        {
            GameObject target = FindObject(objectName, false);
            if (target == null)
            {
                return false;
            }
            Input.HostTap(ScreenPoint(target));
            FrameDriver.Run(2);
            return true;
        }

        /// <summary>A press at one named object's screen point, held while moved to the other's, released there.</summary>
        public bool Drag(string fromName, string toName)
        {
            GameObject from = FindObject(fromName, false);
            GameObject to = FindObject(toName, false);
            if (from == null || to == null)
            {
                return false;
            }
            Input.HostDrag(ScreenPoint(from), ScreenPoint(to));
            FrameDriver.Run(3);
            return true;
        }

        /// <summary>The text typed into the named object's text field, then its edit ended (as the keyboard leaves it).</summary>
        public bool TypeText(string objectName, string text)
        {
            GameObject target = FindObject(objectName, false);
            UnityEngine.UI.InputField field = target == null ? null : target.GetComponent<UnityEngine.UI.InputField>();
            if (field == null)
            {
                return false;
            }
            field.text = text;
            field.onEndEdit.Invoke(text);
            FrameDriver.Step();
            return true;
        }

        private static Vector2 ScreenPoint(GameObject target)
        {
            Vector3 point = Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : target.transform.position;
            return new Vector2(point.x, point.y);
        }

        /// <summary>
        /// A button's persistent call: the public method of the component of that type on the named object, or
        /// else of the scene's first one (active first), as a button calls its target whether it is active or
        /// not; a static method (UIManager.ShowPage) needs none. Its argument is converted to the parameter's type.
        /// </summary>
        public string Press(string componentName, string methodName, string argument, string objectName = null)
        {
            Type type = FindType(componentName);
            if (type == null)
            {
                return "no component " + componentName;
            }
            int count = argument == null ? 0 : 1;
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= count && m.GetParameters().Length >= count);
            if (method == null)
            {
                return "no method " + componentName + "." + methodName;
            }
            UnityEngine.Object component = null;
            if (objectName != null)
            {
                GameObject target = FindObject(objectName, true);
                if (target == null)
                {
                    return "no object named " + objectName;
                }
                component = target.GetComponent(type);
            }
            else if (!method.IsStatic)
            {
                component = UnityEngine.Object.FindObjectOfType(type) ?? UnityEngine.Object.FindObjectsOfType<Component>(true).FirstOrDefault(c => type.IsInstanceOfType(c));
            }
            if (component == null && !method.IsStatic)
            {
                return "no " + componentName + (objectName != null ? " on " + objectName : "");
            }
            object[] values = method.GetParameters().Select(p => p.Position < count ? Convert(argument, p.ParameterType) : p.DefaultValue).ToArray();
            try
            {
                method.Invoke(method.IsStatic ? null : component, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            FrameDriver.Step();
            return null;
        }

        /// <summary>Runs frames until the game has settled (at most <paramref name="maxSeconds"/>).</summary>
        public void Settle(float maxSeconds = 30f)
        {
            FrameDriver.RunSeconds(maxSeconds);
        }

        public static Type FindType(string name)
        {
            foreach (Assembly assembly in new[] { Assembly.Load("Game"), typeof(GameObject).Assembly })
            {
                Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        static object Convert(string text, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(Vector2))
            {
                // "X,Y": a scroll view's position, as its scroll event hands it on.
                string[] xy = text.Split(',');
                return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            FrameDriver.Quit();
            if (Server != null)
            {
                Server.Dispose();
            }
        }
    }
}
