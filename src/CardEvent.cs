/// <summary>
/// Handler type for events that pass along the card concerned.
/// </summary>
public delegate void CardEvent(Card card);
