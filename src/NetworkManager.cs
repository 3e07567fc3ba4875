public class NetworkManager
{
    ann a;
    float[] weights;
    void computeLayer()
    {
        for (int x = 0; x < a.getlayersLength(); x++)
        {
          
        }
    }
    void createNeuronsForEachlayer()
    {
        for (int x = 0; x < a.getlayersLength(); x++)
        {
            neurons[] nu = new neurons[10];
        }
    }
    int getNeronsFromlayer()
    {
        return 0;
    }
    private void Creatnetwork()
    {
      a = new ann(10, 10);
    }
    
}
