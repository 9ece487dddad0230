/*
 * The town's pilot spawner, a component beside Globals (Globals.pipSpawner). The town's pilots
 * are placed by CharacterManagerTown; nothing calls this one.
 */
using UnityEngine;

public class PipSpawner : MonoBehaviour {
}
