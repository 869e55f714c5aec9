/*
 * Scales a card and moves it among its siblings according to how far its local x position is from
 * the centre. The x range is split into four nested bands, symmetric about 0. CardSlider moves the
 * card through hardMove, and Update applies the matching band on the following frame.
 */
using UnityEngine;

public class ActiveCard : MonoBehaviour
{
    /// <summary>
    /// Each boundary is a (left, right) pair, and bands sit between neighbouring pairs. For
    /// example, xval = 300 is below 320 and above 250, so it takes the tertiary scale 0.8 and
    /// sibling index 2.
    /// </summary>
    public Vector2 PrimaryCardBoundry = new Vector2(-80, 80);
    public Vector2 SecondaryCardBoundry = new Vector2(-250, 250);
    public Vector2 TertiaryCardBoundry = new Vector2(-320, 320);
    public Vector2 QuadCardBoundry = new Vector2(-1000, 1000);
    public int primaryCardLayer = 6;
    public int secodnaryCardLayer = 3;
    public int TertiaryCardlayer = 2;
    public int quadCardLayer = 1;
    public float primaryScale = 1.0f;
    public float secondaryScale = 0.9f;
    public float tertiaryScale = 0.8f;
    public float quadScale = 0.75f;
    public RectTransform location;
    private int currentlayer;

    void Update()
    {
        float xval = location.localPosition.x;
        // All comparisons are strict, so an x exactly on a boundary such as 80, or beyond ±1000,
        // matches no branch and keeps the previous scale and order.
        if ((xval > QuadCardBoundry.x && xval < TertiaryCardBoundry.x) ||
                (xval < QuadCardBoundry.y && xval > TertiaryCardBoundry.y))
        {
            // currentlayer starts at 0, which matches none of the layers, so the first frame in a
            // band always applies it. After that, the guard skips repeat work while the card stays
            // in the same band.
            if (currentlayer != quadCardLayer)
            {
                print("setitng Size");
                location.localScale = new Vector3(quadScale, quadScale, 1);
                transform.SetSiblingIndex(quadCardLayer);
                currentlayer = quadCardLayer;
            }
        }

        else if ((xval > TertiaryCardBoundry.x && xval < SecondaryCardBoundry.x) ||
                (xval < TertiaryCardBoundry.y && xval > SecondaryCardBoundry.y))
        {
            if (currentlayer != TertiaryCardlayer)
            {
                location.localScale = new Vector3(tertiaryScale, tertiaryScale, 1);
                transform.SetSiblingIndex(TertiaryCardlayer);
                currentlayer = TertiaryCardlayer;
            }
        }
        else if ((xval > SecondaryCardBoundry.x && xval < PrimaryCardBoundry.x) ||
                (xval < SecondaryCardBoundry.y && xval > PrimaryCardBoundry.y))
        {
            if (currentlayer != secodnaryCardLayer)
            {
                location.localScale = new Vector3(secondaryScale, secondaryScale, 1);
                transform.SetSiblingIndex(secodnaryCardLayer);
                currentlayer = secodnaryCardLayer;
            }
        }
        else if (xval > PrimaryCardBoundry.x && xval < PrimaryCardBoundry.y)
        {
            location.localScale = new Vector3(primaryScale, primaryScale, 1);
            transform.SetSiblingIndex(primaryCardLayer);
            currentlayer = primaryCardLayer;
        }
    }

    /// <summary>
    /// Shifts only the local x by dir units and keeps y and z. CardSlider calls this with the
    /// rounded drag delta for every holder.
    /// </summary>
    public void hardMove(int dir)
    {
        location.localPosition = new Vector3(location.localPosition.x + (dir), location.localPosition.y, location.localPosition.z);
    }

}
