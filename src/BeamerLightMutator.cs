/*
 * Randomises a beam's look. Mutate draws a thickness and an alpha symmetrically around their means
 * and picks a random sprite from spriteOptions. Reinitialize re-fetches the Image and line
 * components from the same object and takes the current line thickness as the new mean.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeamerLightMutator : MonoBehaviour {
    public float thicknessAmplitude;
    public float alphaAmplitude;

    [Header("References")]
    public GO2GO_Line lineScript;
    public Image image;

    public float thicknessMean = 1;
    public float alphaMean = 1;

    public List<Sprite> spriteOptions = new List<Sprite>();

    [Buttons("Mutate")]
    public Nothing mutateBtn;

    [Buttons("Reinitialize")]
    public Nothing loadBtn;

    public void Mutate()
    {
        lineScript.thickness = Randomg.Symmetrical(thicknessMean, thicknessAmplitude);
        image.sprite = spriteOptions.GetRandom();

        image.color = image.color.seta(Randomg.Symmetrical(alphaMean, alphaAmplitude));
    }

    public void Reinitialize()
    {
        image = GetComponent<Image>();
        lineScript = GetComponent<GO2GO_Line>();

        thicknessMean = lineScript.thickness;
    }
}
