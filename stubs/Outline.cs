// Stand-in for a third-party outline effect (the Outline component): the colour it would draw the
// object's outline in, nothing drawn.
public class Outline : UnityEngine.Component
{
    public UnityEngine.Color OutlineColor;
}
