using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The pagination of a step indicator that can skip steps: the skipped steps get no page.</summary>
    public class StepIndicatorComponentArea01 : PaginationBase
    {
        private readonly HashSet<int> skippedSteps = new HashSet<int>();

        public StepIndicatorComponentArea01(string preset) : base(preset)
        {
        }

        /// <summary>The steps skipped.</summary>
        internal IReadOnlyCollection<int> SkippedSteps => skippedSteps;

        /// <summary>Skips the steps from a step on (a range of them), then redraws the pages.</summary>
        internal void SetSkipSteps(int startIndex, int range)
        {
            for (int i = 0; i < range; i++)
            {
                skippedSteps.Add(startIndex + i);
            }
            UpdatePageImages();
        }
    }
}
