/*
 * The town's UI manager, referenced by Globals.uiManager and CharacterManagerTown.UImanager;
 * nothing calls it.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
}
