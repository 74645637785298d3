/// <summary>
/// A card of a hand or of a list of cards left; InitData draws its face.
/// </summary>
public class HandCardItemView : CardItemView
{
    public void InitData()
    {
        InitCardView();
    }
}
