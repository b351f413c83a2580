/*
 * Carries no state; its only member is an empty public constructor.
 */
using UnityEngine;

public class ShortcutKey {

    public ShortcutKey() {
    }
}
