/// <summary>
/// Progress body: a numeric bar value and its display text.
/// </summary>
public class LoadingValue


{
	public int value;
	public string desc;

	public LoadingValue(int value, string desc) {
		this.value = value;
		this.desc = desc;
	}
}
