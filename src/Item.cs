/*
 * Declares enums for item slot letters and the four item categories.
 */
using UnityEngine;

public enum ITEM_INDEX {A,B,C,D,E,F,G,H,I,J,K};
public enum ITEM_TYPES {ARMOR, SHIELD, WEAPON, SKIN};
