/*
 * Names four item identifiers, item1 through item4, with values zero to three.
 */
using UnityEngine;

public enum ItemId {
    item1,
    item2,
    item3,
    item4
}
