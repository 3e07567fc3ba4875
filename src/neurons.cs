/// <summary>
/// Single neuron: activation returns inputSum minus threshold and stores it in outSignal.
/// </summary>
public class neurons
{
    float inputSum;
    float threshold;
    float outSignal;

    public float activation()
    {
        outSignal = inputSum - threshold;
        return outSignal;
    }

    public void CalculateSum()
    {
    }
}
