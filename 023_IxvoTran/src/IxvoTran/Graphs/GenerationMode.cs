/*
 * Declares four named generation modes, varying by ordering and repetition.
 */
namespace IxvoTran.Graphs
{
    internal enum GenerationMode
    {
        Permutations,
        Combinations,
        PermutationsWithRepetition,
        CombinationsWithRepetition,
    }
}
