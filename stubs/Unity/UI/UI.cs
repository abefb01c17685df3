// Stand-in for UnityEngine.UI: the controls keep their state and raise their events as Unity's do;
// nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates UnityEngine.UI: the controls hold their values and raise onValueChanged only when a
    /// setter changes the value, and layout groups place active children.
    /// </summary>
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public int fontSize = 14;
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] private float m_Value;
        public float value
        {
            get { return m_Value; }
            set { var v = Mathf.Clamp(value, minValue, maxValue); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
        public int value
        {
            get { return m_Value; }
            set { var v = Math.Max(0, Math.Min(value, m_Options.Count - 1)); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
        }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; }
        /// <summary>Nothing is drawn: the host's screen shows the chosen option itself.</summary>
        public void RefreshShownValue() { }
        public void AddOptions(List<string> list) { foreach (var s in list) m_Options.Add(new OptionData(s)); }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField] private string m_Text = "";
        public string text { get { return m_Text; } set { var v = value ?? ""; if (m_Text == v) return; m_Text = v; onValueChanged.Invoke(v); } }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect { public Color effectColor = Color.black; }
    public class Outline : Shadow { }
    /// <summary>Places its active children every frame, as Unity's layout does, in rows of columns.</summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(300, 150);
        public Vector2 spacing = new Vector2(20, 20);
        protected abstract int Columns(int count);
        /// <summary>
        /// Unity lays out through layout rebuilds with its own alignment and padding; this stub
        /// sets each active child's localPosition every frame, centred on the column count: with 3
        /// columns, cell 300 and spacing 20, x is -320, 0 and 320.
        /// </summary>
        private void Update()
        {
            var children = new List<Transform>();
            foreach (Transform c in transform) if (c.gameObject.activeSelf) children.Add(c);
            int columns = Math.Max(1, Columns(children.Count));
            for (int i = 0; i < children.Count; i++)
            {
                int col = i % columns, row = i / columns;
                children[i].localPosition = new Vector3((col - (columns - 1) / 2f) * (cellSize.x + spacing.x), -row * (cellSize.y + spacing.y), 0);
            }
        }
    }
    public class GridLayoutGroup : LayoutGroup
    {
        public int constraintCount = 3;
        /// <summary>
        /// Unity uses constraintCount only when its constraint is a fixed column count; here it
        /// always sets the columns.
        /// </summary>
        protected override int Columns(int count) { return constraintCount; }
    }
    public class HorizontalLayoutGroup : LayoutGroup
    {
        protected override int Columns(int count) { return count; }
    }
    public class Canvas : Behaviour { }
}
