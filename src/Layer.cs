// Unity layer numbers.
public enum Layer
{
    Default = 0,
    Interactable = 20
}
