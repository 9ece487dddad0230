// Stand-in for UnityEngine.UI's controls: Selectable, Button, Toggle and Slider. Taps from example/
// reach a control only when it is active in the hierarchy, enabled and interactable (and no
// CanvasGroup above it turns it off); Toggle and Slider setters raise onValueChanged.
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

		/// <summary>For example/: whether a tap would reach this control now.</summary>
		public bool IsTappable()
		{
			if (!isActiveAndEnabled || !m_Interactable) return false;
			foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
			{
				if (!g.enabled) continue;
				if (!g.interactable || !g.blocksRaycasts) return false;
				if (g.ignoreParentGroups) break;
			}
			return true;
		}
		/// <summary>For example/: taps the control as a person would; returns whether it reached it.</summary>
		public bool Tap()
		{
			if (!IsTappable()) return false;
			OnTap();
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
		public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;
		protected override void OnTap() => isOn = !isOn;
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float m_Value, m_Min, m_Max = 1;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get => m_Min; set { m_Min = value; Set(m_Value, true); } }
		public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value, true); } }
		public bool wholeNumbers { get; set; }
		public RectTransform fillRect { get; set; }
		public float value { get => m_Value; set => Set(value, true); }
		public float normalizedValue { get => m_Max == m_Min ? 0 : (m_Value - m_Min) / (m_Max - m_Min); set => value = Mathf.Lerp(m_Min, m_Max, value); }
		public void SetValueWithoutNotify(float v) => Set(v, false);
		void Set(float v, bool notify)
		{
			v = Mathf.Clamp(v, m_Min, m_Max);
			if (wholeNumbers) v = Mathf.Round(v);
			if (v == m_Value) return;
			m_Value = v;
			if (notify) onValueChanged.Invoke(v);
		}
	}
}
