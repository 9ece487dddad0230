/*
 * Serializable holder whose static current instance carries one Grid of hex tiles.
 */
using UnityEngine;


[System.Serializable]
public class Game {
    public static Game current; 
    public Grid grid;
}
