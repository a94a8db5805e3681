/*
 * Event arguments that carry a single training-set image, which the constructor sets and handlers
 * can only read.
 */
using System;
using CMinos = Stemmer.Cvb.Minos;
using CMinosTs = Stemmer.Cvb.Minos.TrainingSet;

namespace TeachBench.PolimagoSearch.ViewModels {
    public class AddToTrainingSetExecutedEventArgs : EventArgs {
        public AddToTrainingSetExecutedEventArgs(CMinosTs.ImageInfo img) {
            Image = img;
        }

        public CMinosTs.ImageInfo Image { get; private set; }
    }
}
