/// <summary>
/// Holds an ann built in CreateNetwork with arguments 10 and 10 and a weights array; the layer
/// methods loop over network.getlayersLength().
/// </summary>
public class NetworkManager
{
    ann network;
    float[] weights;
    void computeLayer()
    {
        for (int x = 0; x < network.getlayersLength(); x++)
        {
          
        }
    }
    void createNeuronsForEachlayer()
    {
        for (int x = 0; x < network.getlayersLength(); x++)
        {
            neurons[] nu = new neurons[10];
        }
    }
    int getNeuronsFromLayer()
    {
        return 0;
    }
    private void CreateNetwork()
    {
      network = new ann(10, 10);
    }
    
}
