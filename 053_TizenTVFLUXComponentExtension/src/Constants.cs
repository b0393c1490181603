namespace Tizen.TV.FLUX.Component.Extension{
	internal class Constants{
		/// <summary>
		/// Weight applied according to flick speed.
		/// </summary>
		internal static readonly int FlickWeight = 200; //flick 속도에 따른 가중치 적용
        /// <summary>
        /// Flick time, presumably in milliseconds like SRatio durations.
        /// </summary>
        internal static readonly int FlickDuration = 2000; //flick 시간
		public Constants()
		{
		}
	}
}
