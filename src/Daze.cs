/*
 * A Buff subtype adding nothing beyond Buff's timer and optional modifier.
 */
using UnityEngine;

public class Daze : Buff {

}
