/*
 * Event arguments that carry one training-set model, which the constructor stores and handlers
 * read through a read-only property.
 */
using Cvb = Stemmer.Cvb;
using CMinos = Stemmer.Cvb.Minos;
using CMinosTs = Stemmer.Cvb.Minos.TrainingSet;
using System;

namespace TeachBench.PolimagoSearch.ViewModels {
    public class ModelUpdatedEventArgs : EventArgs {
        public ModelUpdatedEventArgs(CMinosTs.ModelInfo mi) {
            Model = mi;
        }

        public CMinosTs.ModelInfo Model { get; private set; }
    }
}
