/// <summary>
/// Assigns a new value through a ref parameter only when it differs from the current one, and
/// returns whether it changed, so callers can skip follow-up work on no-op sets. Colors compare all
/// four channels exactly, structs use Equals, and classes treat two nulls as equal and otherwise
/// use the current value's Equals.
/// </summary>
internal static class SetPropertyUtilityExt {
    #region Color
    public static bool SetColor(ref UnityEngine.Color currentValue, UnityEngine.Color newValue) {
        if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a)
            return false;

        currentValue = newValue;
        return true;
    }

    #endregion

    #region ValueType

    public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct {
        if (currentValue.Equals(newValue))
            return false;

        currentValue = newValue;
        return true;
    }

    #endregion

    #region Class

    public static bool SetClass<T>(ref T currentValue, T newValue) where T : class {
        if (currentValue == null && newValue == null || (currentValue != null && currentValue.Equals(newValue)))
            return false;

        currentValue = newValue;
        return true;
    }

    #endregion
}
