/*
 * Groups the reactive values that a splash or loading screen can observe: loading text, a loading
 * amount, info text, the splash state and an initial load error. The constructor creates every
 * property, so subscribers never meet a null property.
 */
using UniRx;
using Fentaza.Dreamscapes;

namespace Fentaza.Dreamscapes {
	public class BookKeepingSplashData {
		public StringReactiveProperty splashLoadingText;
        public FloatReactiveProperty splashLoadingValue;
        public StringReactiveProperty splashInfoText;
		public ReactiveProperty<SplashState> splashState;
		public ReactiveProperty<InitialLoadError> modalErrorData;


		public BookKeepingSplashData() {
			splashLoadingText = new StringReactiveProperty();
			splashLoadingValue = new FloatReactiveProperty();
			splashInfoText = new StringReactiveProperty();
			splashState = new ReactiveProperty<SplashState>();
			modalErrorData = new ReactiveProperty<InitialLoadError>();
		}
	}
}
