// Plain stand-in for the Unity engine's Input System: an actions asset read from its JSON, and
// actions that the host presses or sets.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : Object
    {
        List<InputActionMap> maps = new List<InputActionMap>();

        public static InputActionAsset FromJson(string json)
        {
            var asset = new InputActionAsset();
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (JsonElement m in document.RootElement.GetProperty("maps").EnumerateArray())
            {
                var map = new InputActionMap { name = m.GetProperty("name").GetString() };
                foreach (JsonElement a in m.GetProperty("actions").EnumerateArray())
                {
                    map.actions.Add(new InputAction { name = a.GetProperty("name").GetString() });
                }
                asset.maps.Add(map);
            }
            return asset;
        }

        public InputActionMap FindActionMap(string name) => maps.Find(m => m.name == name);
    }

    public class InputActionMap
    {
        internal string name;
        internal List<InputAction> actions = new List<InputAction>();
        public InputAction FindAction(string name) => actions.Find(a => a.name == name);
    }

    public class InputAction
    {
        internal string name;
        Vector2 value;
        int pressedFrame = -1;

        /// <summary>True in the frame that follows the host's press.</summary>
        public bool triggered => pressedFrame == Host.frame;
        public TValue ReadValue<TValue>() where TValue : struct => (TValue)(object)value;

        /// <summary>Host call: presses the action for the next frame.</summary>
        public void Press() => pressedFrame = Host.frame + 1;

        /// <summary>Host call: sets the stick, which is held until changed; a change triggers the action.</summary>
        public void SetValue(Vector2 stick)
        {
            value = stick;
            Press();
        }
    }
}
