/*
 * Holds lock-on state in statics: the locked actor and the enemy marks.
 */
using System.Collections.Generic;

public static class LockOnMark
{
    public static Actor lockedOnActor;
    public static List<UiMark> uiMark_enemies = new List<UiMark>();
}
