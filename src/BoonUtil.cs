/*
 * Calls SignInUtil.SignIn() and returns false whichever way it answers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoonUtil {
    public static bool BoonAnimJump() {
        if (SignInUtil.SignIn()) {
            return false;
        }

        return false;
    }
}
