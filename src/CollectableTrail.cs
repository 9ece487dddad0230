/*
 * The component keeps a list of carried quest items and mirrors it in a row of backpack UI slots.
 * Every add or remove ends in Backpack_UpdateContent, which repaints the slots and then calls
 * CanCollect. CanCollect compares the count with the local character's carry limit, tints the
 * background, sets _isfull and raises OnBackpackStateChanged. A caller that uses CanCollect only
 * to ask a question also triggers these side effects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class CollectableTrail : MonoBehaviour
{
	public delegate void StatusChanged();
	private int _activeCount;
	private int _previousBackpackCount;
	public event CollectableTrail.StatusChanged OnBackpackStateChanged;
	public int questItems_Stored
	{
		get
		{
			return this._questItemStorage.Count;
		}
	}
	[Header("Backpack")]
	public Sprite ItemSlot;
	public Sprite EmptySlot;
	public Color emptyColor;
	public Color ui_darkBlue;
	public Color ui_yellow;
	[SerializeField]
	private Image ui_background;
	public Image[] Backpack_ContentList;
	private FlightControlled _flightcontrol;
	private List<Pip_QuestItem> _questItemStorage = new List<Pip_QuestItem>();
	public bool _isfull;
	/// <summary>
	/// The storage list is replaced, which drops any items held before, and the UI is not refreshed
	/// here.
	/// </summary>
	public void Init(FlightControlled flightc)
	{
		this._flightcontrol = flightc;
		this._questItemStorage = new List<Pip_QuestItem>();
	}
	private void Start()
	{
		this.Backpack_UpdateContent();
	}
	public bool CanCollect()
	{
		// The backpack is full once the count reaches the limit: with a limit of 3 and 3 items,
		// the background turns yellow, _isfull becomes true and the method returns false. The
		// event fires in both branches, even when nothing changed.
		if (GameManager.gameManager.localCharacter.flightSettings.O_MaxPickupCarryAmount > this._questItemStorage.Count)
		{
			this.ui_background.color = this.ui_darkBlue;
			this._isfull = false;
			if (this.OnBackpackStateChanged != null)
			{
				this.OnBackpackStateChanged();
			}
		}
		else
		{
			this.ui_background.color = this.ui_yellow;
			this._isfull = true;
			if (this.OnBackpackStateChanged != null)
			{
				this.OnBackpackStateChanged();
			}
		}
		return !this._isfull;
	}
	public void AddCollectable(Pip_QuestItem collectable)
	{
		// A duplicate is ignored, but the UI still refreshes and the filled slots animate again.
		if (!this._questItemStorage.Contains(collectable))
		{
			this._questItemStorage.Add(collectable);
		}
		collectable.transform.Rotate(Vector3.zero);
		this.Backpack_UpdateContent();
	}
	public void Backpack_UpdateContent()
	{
		for (int i = 0; i < this.Backpack_ContentList.Length; i++)
		{
			this.Backpack_ContentList[i].sprite = this.EmptySlot;
			this.Backpack_ContentList[i].color = this.emptyColor;
		}
		// Items fill the slots from index 0, so Backpack_ContentList needs at least as many
		// entries as items held, or the indexing throws.
		for (int j = 0; j < this._questItemStorage.Count; j++)
		{
			this.Backpack_ContentList[j].color = Color.white;
			this.Backpack_ContentList[j].sprite = this.ItemSlot;
			this.EnableAnimation(this.Backpack_ContentList[j]);
		}
		this.RecalculateWeight();
		this._previousBackpackCount = this._questItemStorage.Count;
		this.CanCollect();
	}
	public void RemoveCollectable()
	{
		// Only the newest item is dropped; if that entry tests false, the list is kept and the UI
		// still refreshes.
		if (this._questItemStorage.Count > 0 && this._questItemStorage[this._questItemStorage.Count - 1])
		{
			this._questItemStorage.RemoveAt(this._questItemStorage.Count - 1);
		}
		this.Backpack_UpdateContent();
	}
	public void RemoveCollectable(Pip_QuestItem collectable)
	{
		this._questItemStorage.Remove(collectable);
		this.Backpack_UpdateContent();
	}
	public void RemoveAllCollectables()
	{
		if (this._questItemStorage.Count > 0)
		{
			Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.HitObstacle);
		}
		else
		{
			Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.HitObstacle_Empty);
		}
		// The loop walks backwards so that each removal does not shift entries not yet visited;
		// every removal refreshes the UI and raises the event again.
		for (int i = this._questItemStorage.Count - 1; i >= 0; i--)
		{
			this.RemoveCollectable(this._questItemStorage[i]);
		}
	}
	private void EnableAnimation(Image img)
	{
		// Completing any running tween first keeps repeated punches from stacking on a scale left
		// mid-animation.
		img.rectTransform.DOKill(true);
		img.rectTransform.DOPunchScale(Vector3.one * 1.15f, 0.25f, 10, 1f);
	}
	private void RecalculateWeight()
	{
	}
	private void PlayCollectEffect()
	{
		Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.DeliverCollectable);
	}
}
