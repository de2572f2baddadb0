/*
 * Declares enums for pickup kinds, a five-step chance scale and pickup categories.
 */
using UnityEngine;
using System;
 
public enum PickUpType {HEALTH, SHIELD, BOMB, MAX_FIRE_POWER, SLOWMO, COIN, COIN_CHEST, UPGRADE_PARTS_NORMAL, UPGRADE_PARTS_BOSS};
public enum Chance {Zero, Low, Med, High, VeryHigh};
public enum Type {Coins, Recovery, Powerups};
