/*
 * The constructor stores a layer number and a neuron count; the neuron list is never assigned and
 * CreateNeurons has an empty body.
 */
using System.Collections.Generic;
using UnityEngine;
public class LayeredNeurons
{

    private int layerNumber;
    private int NumberOfNeurons;
    private List<neurons> Neurons;
    public LayeredNeurons(int layerNumber,int numberOfNeurons)
    {
#pragma warning disable 0219
        NumberOfNeurons = numberOfNeurons;
        this.layerNumber = layerNumber;
    }
    void CreateNeurons()
    {
        
    }
}
