/// <summary>
/// The network's layers, each with the same number of neurons.
/// </summary>
public class ann
{
    LayeredNeurons[] layers;

    public ann(int numberOfLayers, int neuronsPerLayer)
    {
        layers = new LayeredNeurons[numberOfLayers];
        for (int i = 0; i < numberOfLayers; i++)
        {
            layers[i] = new LayeredNeurons(i, neuronsPerLayer);
        }
    }

    public int getlayersLength()
    {
        return layers.Length;
    }
}
