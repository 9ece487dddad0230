/*
 * Slides menu panels and pops buttons in and out. A panel keeps the local position it had the
 * first time it passed through here as its home. Open activates it, puts it off by the offset
 * (sideways) or against the direction it moves, and tweens it home; opening an open panel does
 * nothing, so callers may open every frame. Close tweens it off and then deactivates it.
 * Buttons scale from 0 to 1 and back instead of sliding.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
    public float PanelDuration = 0.4f;
    public float ButtonDuration = 0.25f;
    /// <summary>
    /// How far a panel travels when it opens along a direction.
    /// </summary>
    public float SlideDistance = 2000f;

    Dictionary<GameObject, Vector3> homePositions = new Dictionary<GameObject, Vector3>();
    HashSet<GameObject> openObjects = new HashSet<GameObject>();

    /// <summary>
    /// Slides in from home + (_offset, 0).
    /// </summary>
    public void OpenUIPanel(GameObject _panel, float _offset)
    {
        Open(_panel, new Vector2(_offset, 0), false);
    }

    /// <summary>
    /// Slides in moving along _direction. _unscaled keeps the tween running while the game is
    /// paused (time scale near 0).
    /// </summary>
    public void OpenUIPanel(GameObject _panel, bool _unscaled, Vector2 _direction)
    {
        Open(_panel, -_direction * SlideDistance, _unscaled);
    }

    public void CloseUIPanel(GameObject _panel, float _offset)
    {
        Close(_panel, new Vector2(_offset, 0), false, true);
    }

    public void CloseUIPanel(GameObject _panel, Vector2 _direction, float _distance)
    {
        Close(_panel, _direction * _distance, false, true);
    }

    public void CloseUIPanel(GameObject _panel, Vector2 _direction, bool _unscaled, float _distance)
    {
        Close(_panel, _direction * _distance, _unscaled, true);
    }

    /// <summary>
    /// With _deactivate false the panel stays active, moved off.
    /// </summary>
    public void CloseUIPanel(GameObject _panel, Vector2 _direction, bool _unscaled, bool _deactivate, float _distance)
    {
        Close(_panel, _direction * _distance, _unscaled, _deactivate);
    }

    /// <summary>
    /// Shows the panel at once; _toHome puts it back at its home position.
    /// </summary>
    public void QuickOpen(GameObject _panel, bool _toHome)
    {
        Vector3 home = Home(_panel);
        _panel.transform.DOKill();
        openObjects.Add(_panel);
        if (_toHome)
            _panel.transform.localPosition = home;
        _panel.SetActive(true);
    }

    /// <summary>
    /// Hides the panel at once; _toHome puts it back at its home position first.
    /// </summary>
    public void QuickClose(GameObject _panel, bool _toHome)
    {
        Vector3 home = Home(_panel);
        _panel.transform.DOKill();
        openObjects.Remove(_panel);
        if (_toHome)
            _panel.transform.localPosition = home;
        _panel.SetActive(false);
    }

    public void OpenButton(GameObject _button)
    {
        if (_button.activeSelf && openObjects.Contains(_button))
            return;

        openObjects.Add(_button);
        _button.transform.DOKill();
        _button.SetActive(true);
        _button.transform.localScale = Vector3.zero;
        _button.transform.DOScale(1f, ButtonDuration).SetEase(Ease.OutBack);
    }

    public void CloseButton(GameObject _button)
    {
        openObjects.Remove(_button);
        if (!_button.activeSelf)
            return;

        _button.transform.DOKill();
        _button.transform.DOScale(0f, ButtonDuration).OnComplete(() => _button.SetActive(false));
    }

    /// <summary>
    /// Closed at once, without the pop.
    /// </summary>
    public void SetCloseState(GameObject _button)
    {
        openObjects.Remove(_button);
        _button.transform.DOKill();
        _button.transform.localScale = Vector3.zero;
        _button.SetActive(false);
    }

    void Open(GameObject _panel, Vector2 _from, bool _unscaled)
    {
        if (_panel.activeSelf && openObjects.Contains(_panel))
            return;

        Vector3 home = Home(_panel);
        openObjects.Add(_panel);
        _panel.transform.DOKill();
        _panel.SetActive(true);
        _panel.transform.localPosition = home + (Vector3)_from;
        _panel.transform.DOLocalMove(home, PanelDuration).SetEase(Ease.OutBack).SetUpdate(_unscaled);
    }

    void Close(GameObject _panel, Vector2 _to, bool _unscaled, bool _deactivate)
    {
        openObjects.Remove(_panel);
        if (!_panel.activeSelf)
            return;

        Vector3 home = Home(_panel);
        _panel.transform.DOKill();
        _panel.transform.DOLocalMove(home + (Vector3)_to, PanelDuration).SetEase(Ease.InCirc).SetUpdate(_unscaled)
            .OnComplete(() =>
            {
                if (_deactivate)
                    _panel.SetActive(false);
            });
    }

    Vector3 Home(GameObject _panel)
    {
        Vector3 home;
        if (!homePositions.TryGetValue(_panel, out home))
        {
            home = _panel.transform.localPosition;
            homePositions[_panel] = home;
        }
        return home;
    }
}
