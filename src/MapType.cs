/*
 * Declares enums for map terrain layouts and the city and canyon themes.
 */
using UnityEngine;

public enum MapType {NORMAL, SEA, NORMAL_SEA, SEA_NORMAL};
public enum MapClassTheme {CITY, CANYON};
