/*
 * Reads the scene-preferences folder from the first argument, builds the scene through
 * SceneBuilder.Load, then reads one command per line and drives Host from it until end of input or
 * a quit request. Run splits a line into a command word and its rest, acts on objects found by
 * slash paths through Find, and ends most commands with one frame of FRAME seconds. Tap turns an
 * object into a screen point with ScreenPoint, set writes a Slider or InputField through Set, and
 * show prints the active hierarchy through Show.
 */
using System;
using System.Globalization;
using System.Text;
using RelaxingMusic.Utils.Settings;
using Torvotor.Newsletter;
using UnityEngine;
using UnityEngine.UI;

namespace RelaxingMusic.Example
{
    /// <summary>
    /// The start: loads the scene and plays the engine's part, one command a line from standard
    /// input; frames run only as the commands ask.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Length of one frame, in seconds.
        /// </summary>
        public const float FRAME = 1f / 30f;

        public static int Main(string[] args)
        {
            // With no argument the preferences folder is "prefs".
            SceneBuilder.Load(args.Length > 0 ? args[0] : "prefs");
            // One frame runs before the first command is read, so commands meet a scene that has
            // already been through a frame.
            Host.RunFrame(FRAME);
            string line;
            // Console.ReadLine returns null at end of input, which ends the loop as a quit request
            // does.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    // An exception leaves Run before its closing frame, so a failed command prints
                    // its message here and runs no frame.
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            Host.Shutdown();
            return 0;
        }

        /// <summary>
        /// Runs one command: tap PATH, back, wait SECONDS, set PATH VALUE, setting NAME VALUE,
        /// pause, resume, show, mail EMAIL. Each one runs a frame; wait runs as many as it takes.
        /// </summary>
        public static void Run(string line)
        {
            // Example: "set GUI/Player/Canvas 5" gives command "set" and rest "GUI/Player/Canvas
            // 5"; a line with no space is all command and has an empty rest.
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (command)
            {
                // A blank line returns at once, without a frame.
                case "":
                    return;
                case "tap":
                    // Down and up go to the same point, in that order, so the object under it sees
                    // a whole tap in one frame.
                    Vector2 point = ScreenPoint(Find(rest));
                    Host.PointerDown(point);
                    Host.PointerUp(point);
                    break;
                case "back":
                    Host.KeyDown(KeyCode.Escape);
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same in every locale; this case
                    // returns so that the frame after the switch is not added to the ones Host.Run
                    // is given.
                    Host.Run(float.Parse(rest, CultureInfo.InvariantCulture), FRAME);
                    return;
                case "set":
                    // The value is taken after the last space, so the path itself may hold spaces,
                    // as in "Scroll View"; with no space at all Substring throws and Main prints
                    // the error.
                    int last = rest.LastIndexOf(' ');
                    Set(Find(rest.Substring(0, last)), rest.Substring(last + 1));
                    break;
                case "setting":
                    // parts[0] is a property of GameSetting looked up by reflection; enum
                    // properties parse parts[1] by member name, the rest convert it with the
                    // invariant culture.
                    string[] parts = rest.Split(' ');
                    var property = typeof(GameSetting).GetProperty(parts[0]);
                    object value = property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, parts[1]) : Convert.ChangeType(parts[1], property.PropertyType, CultureInfo.InvariantCulture);
                    property.SetValue(GameSetting.Instance, value);
                    break;
                case "pause":
                    Host.ApplicationPause(true);
                    break;
                case "resume":
                    Host.ApplicationPause(false);
                    break;
                case "show":
                    foreach (GameObject root in Host.Roots)
                    {
                        Show(root.transform, 0);
                    }
                    break;
                case "mail":
                    // A mail failure is caught here rather than in Main, so the frame after the
                    // switch still runs.
                    try
                    {
                        Mail.sendRequest(rest);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("mail failed: " + e.Message);
                    }
                    break;
                default:
                    // An unknown command prints and returns without a frame.
                    Console.WriteLine("unknown command: " + command);
                    return;
            }
            // Every case that breaks out of the switch ends with exactly one frame.
            Host.RunFrame(FRAME);
        }

        /// <summary>
        /// A path from a root object, like "GUI/Player/PlayPause"; a number stands for the child at
        /// that index where no child has that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            // The first name picks a root object; if several roots share it, the last one in
            // Host.Roots wins.
            string[] names = path.Split('/');
            Transform found = null;
            foreach (GameObject root in Host.Roots)
            {
                if (root.name == names[0])
                {
                    found = root.transform;
                }
            }
            for (int i = 1; i < names.Length && found != null; i++)
            {
                int index;
                // A child's name is tried first; only when none matches does a number pick by
                // index, so "Canvas/0" is the first child of Canvas unless a child is named "0".
                Transform child = found.Find(names[i]);
                // A failed step leaves found null and ends the loop early.
                found = child == null && int.TryParse(names[i], out index) && index < found.childCount ? found.GetChild(index) : child;
            }
            if (found == null)
            {
                // A path whose root or any step is not found fails here, with the whole path in
                // the message.
                throw new ArgumentException("no object " + path);
            }
            return found.gameObject;
        }

        /// <summary>
        /// The screen point of the object's collider centre, or of its position.
        /// </summary>
        public static Vector2 ScreenPoint(GameObject target)
        {
            Vector3 world = target.transform.position;
            BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
            if (collider != null)
            {
                // The collider offset is local, so it is scaled by lossyScale: an offset of (0.5,
                // 0) on an object of scale 2 moves the point 1 world unit right.
                Vector3 scale = target.transform.lossyScale;
                world += new Vector3(collider.offset.x * scale.x, collider.offset.y * scale.y, 0);
            }
            // The point comes from Camera.main, so taps land where that camera shows the object.
            return Camera.main.WorldToScreenPoint(world);
        }

        private static void Set(GameObject target, string value)
        {
            // A Slider is preferred; otherwise the object must carry an InputField, or the access
            // below throws and Main prints the error.
            Slider slider = target.GetComponent<Slider>();
            if (slider != null)
            {
                slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                return;
            }
            InputField field = target.GetComponent<InputField>();
            field.text = value;
            // Setting text alone does not raise onEndEdit, so it is invoked here and the listeners
            // SceneBuilder wires, such as the timer fields, run.
            field.onEndEdit.Invoke(value);
        }

        private static void Show(Transform target, int depth)
        {
            // An inactive object is skipped along with its whole subtree.
            if (!target.gameObject.activeInHierarchy)
            {
                return;
            }
            // Each depth level indents two spaces.
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(target.name);
            Text text = target.GetComponent<Text>();
            if (text != null)
            {
                // The "0.##" format prints an alpha of 1 as "1" and 0.25 as "0.25".
                line.AppendFormat(" text=\"{0}\" alpha={1:0.##}", text.text, text.color.a);
            }
            SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                line.AppendFormat(" sprite={0} alpha={1:0.##}", renderer.sprite != null ? renderer.sprite.name : "none", renderer.color.a);
            }
            Image image = target.GetComponent<Image>();
            if (image != null)
            {
                line.AppendFormat(" image={0} alpha={1:0.##} fill={2:0.##}", image.sprite != null ? image.sprite.name : "none", image.color.a, image.fillAmount);
            }
            Slider slider = target.GetComponent<Slider>();
            if (slider != null)
            {
                line.AppendFormat(" value={0}", slider.value);
            }
            InputField field = target.GetComponent<InputField>();
            if (field != null)
            {
                line.AppendFormat(" text=\"{0}\"", field.text);
            }
            Console.WriteLine(line);
            for (int i = 0; i < target.childCount; i++)
            {
                // Children print in index order, one level deeper.
                Show(target.GetChild(i), depth + 1);
            }
        }
    }
}
