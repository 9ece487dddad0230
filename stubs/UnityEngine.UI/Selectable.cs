// Stand-in for UnityEngine.UI's controls: Selectable, Button, Toggle and Slider. Taps from example/
// reach a control only when it is active in the hierarchy, enabled and interactable (and no
// CanvasGroup above it turns it off); an exception in a listener is logged, as the event system
// does; Toggle and Slider setters raise onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Graphic targetGraphic { get; set; }
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

		public void Select()
		{
			EventSystem es = EventSystem.current;
			if (es != null) es.SetSelectedGameObject(gameObject);
		}

		/// <summary>For example/: taps the control as a person would; returns whether it reached it.</summary>
		public bool Tap()
		{
			if (!isActiveAndEnabled || !m_Interactable) return false;
			foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
				if (g.enabled && (!g.interactable || !g.blocksRaycasts)) return false;
			try { OnTap(); }
			catch (Exception e) { EngineLoop.ReportException(e); }
			return true;
		}
		protected virtual void OnTap() { }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		protected override void OnTap() => m_OnClick.Invoke();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool m_IsOn;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		protected override void OnTap() => isOn = !isOn;
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float m_Value, m_Min, m_Max = 1;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get => m_Min; set { m_Min = value; this.value = m_Value; } }
		public float maxValue { get => m_Max; set { m_Max = value; this.value = m_Value; } }
		public RectTransform fillRect { get; set; }
		public float value
		{
			get => m_Value;
			set
			{
				value = Mathf.Clamp(value, m_Min, m_Max);
				if (value == m_Value) return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
		/// <summary>For example/: a drag to this value; an exception in a listener is logged, as the event system does.</summary>
		public void Drag(float to)
		{
			try { value = to; }
			catch (Exception e) { EngineLoop.ReportException(e); }
		}
	}
}
