/*
 * Maps a tween's 0..1 progress to an eased value for the chosen UITweener.Method, using sine,
 * power, exponential, circular, elastic, back and bounce curves. Tween clamps the input, applies
 * one curve in a switch, and can then reshape the result a second time when the steeper flag is
 * set. The bounce cases share BounceCalculate, which supplies the ease-out bounce shape; the in
 * and in-out variants mirror it.
 */
using UnityEngine;

/// <summary>
/// Static lass Tween method implement.
/// </summary>
public sealed class TweenMethod {

	/// <summary>
	/// Overshoot amount for the back curves; with it EaseInBack dips below zero before rising, for
	/// example 0.5 maps to about -0.088.
	/// </summary>
	const float BACK_COEFFICIENT = 1.70158f;

	// prevend to create instance.
	private TweenMethod () {	}

	static public float Tween(float _pos, UITweener.Method _method, bool _isSteeper = false) 
	{
		// Input outside 0..1 is clamped first, so every curve starts at 0 and ends at 1, though
		// the back and elastic curves may pass outside that range between the ends.
		_pos = Mathf.Clamp01(_pos);

		switch (_method) {

			case UITweener.Method.Linear: {
					break;
				}
			case UITweener.Method.EaseIn: {
					_pos = 1.0f - Mathf.Sin(0.5f * Mathf.PI * (1.0f - _pos));
					break;
				}
			case UITweener.Method.EaseOut: {
					_pos = Mathf.Sin(0.5f * Mathf.PI * _pos);
					break;
				}
			case UITweener.Method.EaseInOut: {
					_pos -= Mathf.Sin(_pos * 2.0f * Mathf.PI) / (2.0f * Mathf.PI);
					break;
				}

			case UITweener.Method.EaseInQuad: {
					_pos = Mathf.Pow(_pos, 2);
					break;
				}
			case UITweener.Method.EaseOutQuad: {
					_pos = -(Mathf.Pow(_pos - 1, 2) - 1);
					break;
				}
			case UITweener.Method.EaseInOutQuad: {
					// In-out curves double the position so each half runs over 0..2; for example
					// 0.75 becomes 1.5, and the second branch gives -0.5 * (0.25 - 2) = 0.875.
					_pos = _pos / 0.5f;

					if (_pos < 1) {
						_pos = 0.5f * Mathf.Pow(_pos, 2);
					} else {
						_pos = -0.5f * (Mathf.Pow(_pos - 2, 2) - 2);
					}
					break;
				}

			case UITweener.Method.EaseInCubic: {
					_pos = Mathf.Pow(_pos, 3);
					break;
				}
			case UITweener.Method.EaseOutCubic: {
					_pos = Mathf.Pow(_pos - 1, 3) + 1;
					break;
				}
			case UITweener.Method.EaseInOutCubic: {
					_pos = _pos / 0.5f;

					if (_pos < 1) {
						_pos = 0.5f * Mathf.Pow(_pos, 3);
					} else {
						_pos = 0.5f * (Mathf.Pow(_pos - 2, 3) + 2);
					}
					break;
				}

			case UITweener.Method.EaseInQuart: {
					_pos = Mathf.Pow(_pos, 4);
					break;
				}
			case UITweener.Method.EaseOutQuart: {
					_pos = -(Mathf.Pow(_pos - 1, 4) - 1);
					break;
				}
			case UITweener.Method.EaseInOutQuart: {
					_pos = _pos / 0.5f;

					if (_pos < 1) {
						_pos = 0.5f * Mathf.Pow(_pos, 4);
					} else {
						_pos = -0.5f * (Mathf.Pow(_pos - 2, 4) - 2);
					}
					break;
				}

			case UITweener.Method.EaseInQuint: {
					_pos = Mathf.Pow(_pos, 5);
					break;
				}
			case UITweener.Method.EaseOutQuint: {
					_pos = Mathf.Pow(_pos - 1, 5) + 1;
					break;
				}
			case UITweener.Method.EaseInOutQuint: {
					_pos = _pos / 0.5f;

					if (_pos < 1) {
						_pos = 0.5f * Mathf.Pow(_pos, 5);
					} else {
						_pos = 0.5f * (Mathf.Pow(_pos - 2, 5) + 2);
					}
					break;
				}

			case UITweener.Method.EaseInExpo: {
					// The exact end is special-cased because 2^(10 * (0 - 1)) is about 0.001, not
					// 0.
					_pos = (_pos == 0) ? 0 : Mathf.Pow(2, 10 * (_pos - 1));
					break;
				}
			case UITweener.Method.EaseOutExpo: {
					_pos = (_pos == 1) ? 1 : (-Mathf.Pow(2, -10 * _pos) + 1);
					break;
				}
			case UITweener.Method.EaseInOutExpo: {
					if (_pos != 0 && _pos != 1) {
						_pos = _pos / 0.5f;

						if (_pos < 1) {
							_pos = 0.5f * Mathf.Pow(2, 10 * (_pos - 1));
						} else {
							_pos = 0.5f * (-Mathf.Pow(2, -10 * (_pos - 1)) + 2);
						}
					}
					break;
				}

			case UITweener.Method.EaseInCirc: {
					_pos = -(Mathf.Sqrt(1 - _pos * _pos) - 1);
					break;
				}
			case UITweener.Method.EaseOutCirc: {
					_pos = Mathf.Sqrt(1 - Mathf.Pow(_pos - 1, 2));
					break;
				}
			case UITweener.Method.EaseInOutCirc: {
					_pos = _pos / 0.5f;

					if (_pos < 1) {
						_pos = -0.5f * (Mathf.Sqrt(1 - _pos * _pos) - 1);
					} else {
						_pos -= 2;
						_pos = 0.5f * (Mathf.Sqrt(1 - _pos * _pos) + 1);
					}
					break;
				}

			case UITweener.Method.EaseInElastic: {
					// Both ends are returned unchanged, so the oscillation is applied only
					// strictly inside the range; p is the period and s shifts the phase so the
					// curve reaches 1 at the end.
					if (_pos != 0 && _pos != 1) {
						float p = 0.3f;
						float s = p / 4;

						--_pos;
						_pos = -(Mathf.Pow(2, 10 * _pos) * Mathf.Sin( (_pos - s) * (2.0f * Mathf.PI) / p ) );
					}
					break;
				}

			case UITweener.Method.EaseOutElastic: {
					if (_pos != 0 && _pos != 1) {
						float p = 0.3f;
						float s = p / 4;

						_pos = Mathf.Pow(2, -10 * _pos) * Mathf.Sin( (_pos - s) * (2.0f * Mathf.PI) / p ) + 1;
						
					}
					break;
				}

			case UITweener.Method.EaseInOutElastic: {
					if (_pos != 0 && _pos != 1) {
						// The in-out elastic stretches the period by 1.5 so each half holds fewer
						// oscillations.
						float p = 0.3f * 1.5f;
						float s = p / 4;

						_pos = _pos / 0.5f;
						if (_pos < 1) {
							--_pos;
							_pos = - 0.5f * Mathf.Pow(2, 10 * _pos) * Mathf.Sin( (_pos - s)  * (2.0f * Mathf.PI) / p );
						} else {
							--_pos;
							_pos = Mathf.Pow(2, -10 * _pos) * Mathf.Sin( (_pos - s) * (2.0f * Mathf.PI) / p ) * 0.5f + 1;
						}
					}
					break;
				}

			case UITweener.Method.EaseInBack: {
					_pos = _pos * _pos * ((BACK_COEFFICIENT + 1) * _pos - BACK_COEFFICIENT);
					break;
				}
			case UITweener.Method.EaseOutBack: {
					--_pos;
					_pos = _pos * _pos * ((BACK_COEFFICIENT + 1) * _pos + BACK_COEFFICIENT) + 1;
					break;
				}
			case UITweener.Method.EaseInOutBack: {
					const float s = 2.5949094f; // BACK_COEFFICIENT * 1.525f;
					_pos = _pos / 0.5f;
					if (_pos < 1) {
						_pos = 0.5f * (_pos * _pos * ((s + 1) * _pos - s));
					} else {
						_pos -= 2;
						_pos = 0.5f * (_pos * _pos * ((s + 1) * _pos + s) + 2);
					}
					break;
				}
				// code in BounceCalculate() method.

			case UITweener.Method.EaseInBounce: {
					// Ease-in bounce is the ease-out bounce mirrored in time and value: 1 -
					// Bounce(1 - x).
					_pos = 1 - _pos;
					_pos = 1 - BounceCalculate(_pos);
					break;
				}

			case UITweener.Method.EaseOutBounce: {
					_pos = BounceCalculate(_pos);
					break;
				}
			
			case UITweener.Method.EaseInOutBounce: {
					_pos = _pos / 0.5f;

					if (_pos < 1) {
						_pos = 0.5f * (1 - BounceCalculate(1 - _pos));
					} else {
						--_pos;
						_pos = 0.5f * (BounceCalculate(_pos) + 1);
					}
					break;
				}

			default: {
					// Unknown methods only log a warning and return the clamped position
					// unchanged.
					Debug.LogWarning("TweenMethod::Tween()\r\nTweener method \"" + _method.ToString() + "\" is not define!!!");
					break;
				}
		}

		//	curve of method is reached a zero(inflection point) If you wanted, you can tweak the method to be round off the point.
		if (_isSteeper) {
			// The steeper pass picks its shape from the enum's integer value modulo 3, so it
			// depends on the enum order; value 0 gets no extra shaping.
			int dValue = (int)_method;
			if (dValue > 0) {

				dValue %= 3;
				switch (dValue) {
					case 1: {
							//	EaseIn ==> Y=X^2
							_pos *= _pos;
							break;
						}
					case 2: {
							//	EaseOut ==> Y = 1 - (1 - X)^2
							_pos = 1.0f - _pos;
							_pos = 1.0f - _pos * _pos;
							break;
						}
					default: {
							//	EaseIno  
							_pos = _pos * 2.0f - 1.0f;
							// Symmetric S shape around 0.5: for 0.25 the value maps to -0.5, the
							// magnitude becomes 1 - 0.5^2 = 0.75, giving 0.5 - 0.375 = 0.125.
							float signe = Mathf.Sign(_pos);
							_pos = 1.0f - Mathf.Abs(_pos);
							_pos = 1.0f - _pos * _pos;
							_pos = signe * _pos * 0.5f  + 0.5f;
							break;
						}
				}
			}
		}

		return _pos;
	}

	/// <summary>
	/// Piecewise ease-out bounce of four parabola arcs with breaks at 4/11, 8/11 and 10/11; the
	/// later arcs dip to 3/4, 15/16 and 63/64 between touches of 1, and input 1 gives (1/22)^2 *
	/// 121/16 + 63/64 = 1.
	/// </summary>
	static float BounceCalculate(float _pos) 
	{
		if (_pos < 4 / 11.0f) {
			_pos = (121 * _pos * _pos) / 16.0f;
		} else if (_pos < 8 / 11.0f) {
			_pos -= 6 / 11.0f;
			_pos = (121 / 16.0f * _pos * _pos) + 3 / 4.0f;
		} else if (_pos < 10 / 11.0f) {
			_pos -= 9 / 11.0f;
			_pos = (121 / 16.0f * _pos * _pos) + 15 / 16.0f;
		} else {
			_pos -= 21 / 22.0f;
			_pos = (121 / 16.0f * _pos * _pos) + 63 / 64.0f;
		}

		return _pos;
	}
}
