/*
 * Animates a GameObject's local position, Euler rotation and scale toward per-axis targets at
 * per-axis speeds, one step per Update. Callers set a target through a dst accessor and a speed
 * through a speed accessor. Update advances each axis, snaps it to the target once reached or
 * passed, and zeroes that axis's speed, so a zero speed marks an idle axis. Shake and
 * RepeatScaling sit on the same mechanism: each frame they wait for the relevant speeds to reach
 * zero and then issue the next target and speed. Bits in m_Flag track pause, shake and the two
 * repeat-scaling phases.
 */
using UnityEngine;

namespace Lib
{
	public class Trans : MonoBehaviour
	{
		//========================================================================================================
		#region Constant
		//========================================================================================================
		public const uint FLAG_PAUSE						= (1 << 0);
		/// <summary>
		/// Each flag is one bit, so several can be set at once; the two repeat-scaling flags mark
		/// its outbound and return phases and are swapped, never both set, by _UpdateRepeatScaling.
		/// </summary>
		public const uint FLAG_SHAKE						= (1 << 1);
		public const uint FLAG_REPEAT_SCALING_TO_DST	= (1 << 2);
		public const uint FLAG_REPEAT_SCALING_TO_SRC	= (1 << 3);
		#endregion Constant

		//========================================================================================================
		#region Variable
		//========================================================================================================
		//---- Dst ----
		private Vector3 m_DstPos	= Vector3.zero;
		/// <summary>
		/// The rotation target is compared against m_TmpRot rather than the transform's read-back
		/// angles.
		/// </summary>
		private Vector3 m_DstRot	= Vector3.zero;
		private Vector3 m_DstScale	= Vector3.zero;
		//---- TmpRot ----
		private Vector3	m_TmpRot				= Vector3.zero;
		//---- Speed ----
		private Vector3 m_SpeedPos	= Vector3.zero;
		/// <summary>
		/// The sign of a speed gives the direction: positive moves until the value reaches or
		/// exceeds its target, negative until it reaches or falls below it, and zero leaves the
		/// axis still even if its target differs.
		/// </summary>
		private Vector3 m_SpeedRot	= Vector3.zero;
		private Vector3 m_SpeedScale= Vector3.zero;
		//---- Shake ----
		private float		m_ShakeNowTime	= 0.0f;
		/// <summary>
		/// m_ShakeNowTime accumulates FPS.DeltaTime() and is compared against m_ShakeTime; Shake
		/// keeps m_ShakePower non-negative.
		/// </summary>
		private float		m_ShakeTime		= 0.0f;
		private float		m_ShakePower	= 0.0f;
		private Vector3	m_ShakeOrigin	= Vector3.zero;
		//---- Repeat Scaling ----
		private int			m_RepeatScalingNowNum;
		/// <summary>
		/// m_RepeatScalingNowNum counts returns to the source scale against m_RepeatScalingNum;
		/// RepeatScaling starts it at -1 so the first check brings it to 0.
		/// </summary>
		private int			m_RepeatScalingNum;
		private Vector3		m_RepeatScalingSpeed;
		private Vector3		m_RepeatScalingSrc;
		private Vector3		m_RepeatScalingDst;
		//---- Process ----
		private uint 	m_Flag;
		#endregion Variable

		//========================================================================================================
		#region Constructor
		//========================================================================================================
		public Trans() : base()
		{
			// Reset clears targets, speeds and any running shake or repeat scaling but leaves
			// m_Flag's pause bit as it is.
			Reset();
		}
		#endregion Constructor

		//========================================================================================================
		#region Function
		//========================================================================================================
		//---- MonoBehaviour ----
		public void Start()
		{
		}
		//---- MonoBehaviour ----
		public void Update()
		{
			//---- Ignore in Pause ----
			if ( ChkFlag(FLAG_PAUSE) )
				return;

			//---- Update Shake ----
			_UpdateShake();
			//---- Update Repeat Scaling ----
			_UpdateRepeatScaling();

			//---- Pos ----
			if (dstPosX != posX)
			{
				// Every axis follows this pattern: step by FPS.Value(speed); if the step reaches
				// or passes the target, snap to it and zero only this axis through the Override
				// setter, because the plain setter would also wipe the other axes' speeds.
				// Example: posX 0, target 10, with FPS.Value returning 4 each frame gives 4, 8,
				// then 12 snapped to 10.
				if(speedPosX > 0.0f)
				{
					posX+= FPS.Value(speedPosX);
					if(dstPosX <= posX)
					{
						posX			= dstPosX;
						speedPosXOverride	= 0.0f;
					}
				}
				else if(speedPosX < 0.0f)
				{
					posX+= FPS.Value(speedPosX);
					if(dstPosX >= posX)
					{
						posX			= dstPosX;
						speedPosXOverride	= 0.0f;
					}
				}
			}
			else
				speedPosXOverride	= 0.0f;
			if (dstPosY != posY)
			{
				if(speedPosY > 0.0f)
				{
					posY+= FPS.Value(speedPosY);
					if(dstPosY <= posY)
					{
						posY			= dstPosY;
						speedPosYOverride	= 0.0f;
					}
				}
				else if(speedPosY < 0.0f)
				{
					posY+= FPS.Value(speedPosY);
					if(dstPosY >= posY)
					{
						posY			= dstPosY;
						speedPosYOverride	= 0.0f;
					}
				}
			}
			else
				speedPosYOverride	= 0.0f;
			if (dstPosZ != posZ)
			{
				if(speedPosZ > 0.0f)
				{
					posZ+= FPS.Value(speedPosZ);
					if(dstPosZ <= posZ)
					{
						posZ			= dstPosZ;
						speedPosZOverride	= 0.0f;
					}
				}
				else if(speedPosZ < 0.0f)
				{
					posZ+= FPS.Value(speedPosZ);
					if(dstPosZ >= posZ)
					{
						posZ			= dstPosZ;
						speedPosZOverride	= 0.0f;
					}
				}
			}
			else
				speedPosZOverride	= 0.0f;

			//---- Rot ----
			if (dstEulerRotX != m_TmpRot.x)
			{
				// Rotation steps both the real angle and m_TmpRot, and checks arrival on m_TmpRot;
				// the dst setters seed m_TmpRot from the current angle, so progress is measured
				// without the engine wrapping read-back angles into 0 to 360.
				if(speedEulerRotX > 0.0f)
				{
					eulerRotX+= FPS.Value(speedEulerRotX);
					m_TmpRot.x+=FPS.Value(speedEulerRotX);
					if(dstEulerRotX <= m_TmpRot.x)
					{
						eulerRotX		= dstEulerRotX;
						speedEulerRotXOverride = 0.0f;
						// m_TmpRot is zeroed on arrival; with the speed also zeroed, later frames
						// that see target and m_TmpRot differ still move nothing.
						m_TmpRot.x	= 0.0f;
					}
				}
				else if(speedEulerRotX < 0.0f)
				{
					eulerRotX+= FPS.Value(speedEulerRotX);
					m_TmpRot.x+=FPS.Value(speedEulerRotX);
					if(dstEulerRotX >= m_TmpRot.x)
					{
						eulerRotX		= dstEulerRotX;
						speedEulerRotXOverride = 0.0f;
						m_TmpRot.x	= 0.0f;
					}
				}
			}
			else
				speedEulerRotXOverride	= 0.0f;
			if (dstEulerRotY != m_TmpRot.y)
			{
				if(speedEulerRotY > 0.0f)
				{
					eulerRotY+= FPS.Value(speedEulerRotY);
					m_TmpRot.y+=FPS.Value(speedEulerRotY);
					if(dstEulerRotY <= m_TmpRot.y)
					{
						eulerRotY		= dstEulerRotY;
						speedEulerRotYOverride = 0.0f;
						m_TmpRot.y	= 0.0f;
					}
				}
				else if(speedEulerRotY < 0.0f)
				{
					eulerRotY+= FPS.Value(speedEulerRotY);
					m_TmpRot.y+=FPS.Value(speedEulerRotY);
					if(dstEulerRotY >= m_TmpRot.y)
					{
						eulerRotY		= dstEulerRotY;
						speedEulerRotYOverride = 0.0f;
						m_TmpRot.y	= 0.0f;
					}
				}
			}
			else
				speedEulerRotYOverride	= 0.0f;
			if (dstEulerRotZ != m_TmpRot.z)
			{
				if(speedEulerRotZ > 0.0f)
				{
					eulerRotZ+= FPS.Value(speedEulerRotZ);
					m_TmpRot.z+=FPS.Value(speedEulerRotZ);
					if(dstEulerRotZ <= m_TmpRot.z)
					{
						eulerRotZ		= dstEulerRotZ;
						speedEulerRotZOverride = 0.0f;
						m_TmpRot.z	= 0.0f;
					}
				}
				else if(speedEulerRotZ < 0.0f)
				{
					eulerRotZ+= FPS.Value(speedEulerRotZ);
					m_TmpRot.z+=FPS.Value(speedEulerRotZ);
					if(dstEulerRotZ >= m_TmpRot.z)
					{
						eulerRotZ		= dstEulerRotZ;
						speedEulerRotZOverride = 0.0f;
						m_TmpRot.z	= 0.0f;
					}
				}
			}
			else
				speedEulerRotZOverride	= 0.0f;

			//---- Scale ----
			if (dstScaleX != scaleX)
			{
				// Scale uses the same step-and-snap pattern as position, with no m_TmpRot-style
				// counter.
				if(speedScaleX > 0.0f)
				{
					scaleX+= FPS.Value(speedScaleX);
					if(dstScaleX <= scaleX)
					{
						scaleX			= dstScaleX;
						speedScaleXOverride	= 0.0f;
					}
				}
				else if(speedScaleX < 0.0f)
				{
					scaleX+= FPS.Value(speedScaleX);
					if(dstScaleX >= scaleX)
					{
						scaleX			= dstScaleX;
						speedScaleXOverride	= 0.0f;
					}
				}
			}
			else
				speedScaleXOverride	= 0.0f;
			if (dstScaleY != scaleY)
			{
				if(speedScaleY > 0.0f)
				{
					scaleY+= FPS.Value(speedScaleY);
					if(dstScaleY <= scaleY)
					{
						scaleY			= dstScaleY;
						speedScaleYOverride	= 0.0f;
					}
				}
				else if(speedScaleY < 0.0f)
				{
					scaleY+= FPS.Value(speedScaleY);
					if(dstScaleY >= scaleY)
					{
						scaleY			= dstScaleY;
						speedScaleYOverride	= 0.0f;
					}
				}
			}
			else
				speedScaleYOverride	= 0.0f;
			if (dstScaleZ != scaleZ)
			{
				if(speedScaleZ > 0.0f)
				{
					scaleZ+= FPS.Value(speedScaleZ);
					if(dstScaleZ <= scaleZ)
					{
						scaleZ			= dstScaleZ;
						speedScaleZOverride	= 0.0f;
					}
				}
				else if(speedScaleZ < 0.0f)
				{
					scaleZ+= FPS.Value(speedScaleZ);
					if(dstScaleZ >= scaleZ)
					{
						scaleZ			= dstScaleZ;
						speedScaleZOverride	= 0.0f;
					}
				}
			}
			else
				speedScaleZOverride	= 0.0f;
		}

		/// <summary>
		/// Jumps each moving group straight to its target and stops it, then ends shake and repeat
		/// scaling. Those stops run last and restore the shake origin and the repeat source scale,
		/// so after a shake or repeat scaling the object ends at the origin or source, not at the
		/// last leg's target.
		/// </summary>
		public void ForceQuit()
		{
			//---- Pos ----
			if(speedPos != Vector3.zero)
			{
				// All three axes take dstPos, so an axis with zero speed also jumps to whatever
				// target it has stored.
				pos = dstPos;
				speedPos = Vector3.zero;
			}

			//---- Rot ----
			if(speedEulerRot != Vector3.zero)
			{
				eulerRot = dstEulerRot;
				eulerRotX %=360.0f;	// 状態を358°→2°にする
				eulerRotY %=360.0f;	// 状態を358°→2°にする
				eulerRotZ %=360.0f;	// 状態を358°→2°にする
				speedEulerRot = Vector3.zero;
			}
			//---- TmpRot ----
			m_TmpRot = Vector3.zero;

			//---- Scale ----
			if(speedScale != Vector3.zero)
			{
				scale = dstScale;
				speedScale = Vector3.zero;
			}

			//---- Shake ----
			_StopShake();

			//---- RepeatScaling ----
			_StopRepeatScaling();
		}

		//---- Reset ----
		public void Reset()
		{
			//---- Dst ----
			m_DstPos	= Vector3.zero;
			m_DstRot	= Vector3.zero;
			m_DstScale	= Vector3.zero;

			//---- TmpRot ----
			m_TmpRot	= Vector3.zero;

			//---- Speed ----
			m_SpeedPos	= Vector3.zero;
			m_SpeedRot	= Vector3.zero;
			m_SpeedScale= Vector3.zero;

			//---- Shake ----
			_StopShake();

			//---- RepeatScaleing ----
			_StopRepeatScaling();
		}

		//---- Pause ----
		public void Pause()
		{
			// Update returns at once while this bit is set, freezing movement, the shake timer and
			// repeat scaling alike.
			SetFlag(FLAG_PAUSE);
		}
		//---- Resume ----
		public void Resume()
		{
			ResFlag(FLAG_PAUSE);
		}

		//---- Shake ----
		public void Shake(float power,float time)
		{
			// Calling Shake again while one runs restarts the timer with the new power and time
			// but keeps the existing origin.
			m_ShakeNowTime = 0.0f;
			m_ShakeTime = time;
			m_ShakePower = power;
			// Flipping a negative power keeps the random range -power..power ordered with its
			// lower bound first.
			if(m_ShakePower < 0.0f)
				m_ShakePower*=-1.0f;

			// The point the shake returns to and restores on stop: a running shake keeps its origin,
			// otherwise the current position, with moving axes taken at their targets.
			if (!ChkFlag(FLAG_SHAKE))
			{
				m_ShakeOrigin = pos;
				if (speedPosX != 0.0f) m_ShakeOrigin.x = dstPosX;
				if (speedPosY != 0.0f) m_ShakeOrigin.y = dstPosY;
				if (speedPosZ != 0.0f) m_ShakeOrigin.z = dstPosZ;
			}
			SetFlag(FLAG_SHAKE);
		}

		//---- RepeatScaling ----
		public void RepeatScaling(Vector3 dst,Vector3 speed,int num)
		{
			// num is the number of out-and-back cycles; zero or less returns before touching any
			// state.
			if(num <= 0)
				return;

			// Example num 2: counts 0 and 1 each start a leg to dst and back, and count 2 stops,
			// giving two cycles.
			m_RepeatScalingNowNum	= -1;
			m_RepeatScalingNum		= num;
			m_RepeatScalingSpeed	= speed;
			// The scale at call time becomes the return point and is restored when the cycle
			// stops.
			m_RepeatScalingSrc		= scale;
			m_RepeatScalingDst		= dst;

			// Starting in the return phase means the first outbound leg waits until any scale
			// animation already running has stopped.
			SetFlag(FLAG_REPEAT_SCALING_TO_SRC);
		}

		//---- Update Shake ----
		private void _UpdateShake()
		{
			//---- Shake ----
			if ( ChkFlag(FLAG_SHAKE) )
			{
				// The timer runs every frame, but the shake acts only between legs, when all
				// position speeds are zero, so a position animation in progress also delays the
				// shake's end.
				m_ShakeNowTime += FPS.DeltaTime();
				if (speedPos == Vector3.zero)
				{
					// Because time is checked only between legs, a shake finishes its current leg
					// before stopping and snapping to the origin.
					if (m_ShakeNowTime >= m_ShakeTime)
					{
						_StopShake ();
					}
					else if (m_ShakeOrigin == pos)
					{
						// At the origin, pick a random X/Y offset within ±power and set the speed
						// equal to that offset; speedPosX first clears the whole speed vector
						// (including Z) and the Override setter then adds Y. Away from the origin
						// the next branch heads back, so legs alternate out and back. Unity's
						// Vector3 == is approximate, so tiny drift still counts as the origin.
						var x = Calc.GetRand (-1.0f * m_ShakePower, m_ShakePower);
						var y = Calc.GetRand (-1.0f * m_ShakePower, m_ShakePower);
						dstPosX = posX + x;
						dstPosYOverride = posY + y;
						speedPosX = x;
						speedPosYOverride = y;
					}
					else
					{
						dstPosX = m_ShakeOrigin.x;
						dstPosYOverride = m_ShakeOrigin.y;
						speedPosX = m_ShakeOrigin.x - posX;
						speedPosYOverride = m_ShakeOrigin.y - posY;
					}
				}
			}
		}

		//---- StopShake ----
		private void _StopShake()
		{
			// No-op when no shake runs, which lets Reset and ForceQuit call it unconditionally;
			// otherwise the object snaps back to m_ShakeOrigin, dropping any leg in progress.
			if ( ChkFlag(FLAG_SHAKE) )
			{
				ResFlag (FLAG_SHAKE);
				pos = m_ShakeOrigin;
				m_ShakeNowTime = 0.0f;
				m_ShakeTime = 0.0f;
				m_ShakePower = 0.0f;
				m_ShakeOrigin = Vector3.zero;
			}
		}

		//---- Update RepeatScaling ----
		private void _UpdateRepeatScaling()
		{
			//---- to_dst ----
			if ( ChkFlag(FLAG_REPEAT_SCALING_TO_DST) )
			{
				//---- 演算完了 ----
				if(speedScale == Vector3.zero)
				{
					// Outbound leg done: target the source with every speed axis negated, so the
					// same magnitudes run in reverse; speedScaleX replaces the vector first, then
					// Y and Z are filled in through Override.
					dstScale = m_RepeatScalingSrc;
					speedScaleX = m_RepeatScalingSpeed.x * -1.0f;
					speedScaleYOverride = m_RepeatScalingSpeed.y * -1.0f;
					speedScaleZOverride = m_RepeatScalingSpeed.z * -1.0f;

					ResFlag(FLAG_REPEAT_SCALING_TO_DST);
					SetFlag(FLAG_REPEAT_SCALING_TO_SRC);
				}
			}
			//---- to_src ----
			else if ( ChkFlag(FLAG_REPEAT_SCALING_TO_SRC) )
			{
				//---- 演算完了 ----
				if(speedScale == Vector3.zero)
				{
					// Each completed return to the source counts one cycle.
					m_RepeatScalingNowNum++;
					//---- リミット達した ----
					if(m_RepeatScalingNowNum >= m_RepeatScalingNum)
					{
						_StopRepeatScaling();
					}
					//---- 逆戻り開始 ----
					else
					{
						// The next outbound leg uses the stored speed vector as given.
						dstScale = m_RepeatScalingDst;
						speedScale = m_RepeatScalingSpeed;

						ResFlag(FLAG_REPEAT_SCALING_TO_SRC);
						SetFlag(FLAG_REPEAT_SCALING_TO_DST);
					}
				}
			}
		}

		//---- _StopRepeatScaling ----
		private void _StopRepeatScaling()
		{
			// Both phase flags are cleared together and the scale is set back to the value
			// recorded when RepeatScaling was called.
			if( ChkFlag(FLAG_REPEAT_SCALING_TO_DST) || ChkFlag(FLAG_REPEAT_SCALING_TO_SRC) )
			{
				ResFlag(FLAG_REPEAT_SCALING_TO_DST);
				ResFlag(FLAG_REPEAT_SCALING_TO_SRC);

				scale = m_RepeatScalingSrc;

				m_RepeatScalingNowNum	= 0;
				m_RepeatScalingNum		= 0;
				m_RepeatScalingSpeed	= Vector3.zero;
				m_RepeatScalingSrc		= Vector3.zero;
				m_RepeatScalingDst		= Vector3.zero;
			}
		}
		//========================================================================================================
		//---- Flag ----
		//========================================================================================================
		//---- CHK ----
		public bool ChkFlag(uint flag)
		{
			// True if any bit of flag is set, so flags ORed together test for any of them.
			return ((m_Flag & flag) != 0) ? true : false;
		}
		//---- CLR ----
		public void ClrFlag()
		{
			// Clears every bit, including pause, shake and repeat phases, without the restores
			// that _StopShake and _StopRepeatScaling perform.
			m_Flag = 0;
		}
		//---- SET ----
		public void SetFlag(uint flag)
		{
			m_Flag |= flag;
		}
		//---- RES ----
		public void ResFlag(uint flag)
		{
			m_Flag &= ~flag;
		}
		#endregion Function

		//========================================================================================================
		#region Accessor
		//========================================================================================================
		//---- Pos ----
		public Vector3 pos
		{
			// All transform accessors work in local space, relative to the parent.
			set{ transform.localPosition = value; }
			get{ return transform.localPosition; }
		}
		public float posX
		{
			// Vector3 is a struct, so the single-axis setters read the whole localPosition, change
			// one component and write it back.
			set{ var v_pos = transform.localPosition;v_pos.x = value;transform.localPosition = v_pos; }
			get{ return transform.localPosition.x; }
		}
		public float posY
		{
			set{ var v_pos = transform.localPosition;v_pos.y = value;transform.localPosition = v_pos; }
			get{ return transform.localPosition.y; }
		}
		public float posZ
		{
			set{ var v_pos = transform.localPosition;v_pos.z = value;transform.localPosition = v_pos; }
			get{ return transform.localPosition.z; }
		}
		//---- DstPos ----
		public Vector3 dstPos
		{
			set{ m_DstPos = value; }
			get{ return m_DstPos; }
		}
		public float dstPosX
		{
			// The plain single-axis target setters first copy the current position into every
			// axis, so the other axes target where they are now; the Override variants change only
			// their own axis and keep earlier targets.
			set{ m_DstPos   = pos;m_DstPos.x = value; }
			get{ return m_DstPos.x; }
		}
		public float dstPosXOverride
		{
			set{ m_DstPos.x = value; }
			get{ return m_DstPos.x; }
		}
		public float dstPosY
		{
			set{ m_DstPos   = pos;m_DstPos.y = value; }
			get{ return m_DstPos.y; }
		}
		public float dstPosYOverride
		{
			set{ m_DstPos.y = value; }
			get{ return m_DstPos.y; }
		}
		public float dstPosZ
		{
			set{ m_DstPos   = pos;m_DstPos.z = value; }
			get{ return m_DstPos.z; }
		}
		public float dstPosZOverride
		{
			set{ m_DstPos.z = value; }
			get{ return m_DstPos.z; }
		}
		//---- Speed ----
		public Vector3 speedPos
		{
			set{ m_SpeedPos = value; }
			get{ return m_SpeedPos; }
		}
		public float speedPosX
		{
			// The plain single-axis speed setters replace the whole vector, zeroing the other two
			// axes' speeds; the Override setters change one axis and leave the others moving.
			set{ m_SpeedPos = new Vector3(value,0,0); }
			get{ return m_SpeedPos.x; }
		}
		public float speedPosXOverride
		{
			set{ m_SpeedPos.x = value; }
			get{ return m_SpeedPos.x; }
		}
		public float speedPosY
		{
			set{ m_SpeedPos = new Vector3(0,value,0); }
			get{ return m_SpeedPos.y; }
		}
		public float speedPosYOverride
		{
			set{ m_SpeedPos.y = value; }
			get{ return m_SpeedPos.y; }
		}
		public float speedPosZ
		{
			set{ m_SpeedPos = new Vector3(0,0,value); }
			get{ return m_SpeedPos.z; }
		}
		public float speedPosZOverride
		{
			set{ m_SpeedPos.z = value; }
			get{ return m_SpeedPos.z; }
		}
		//---- EulerRot ----
		public Vector3 eulerRot
		{
			set{ transform.localEulerAngles = value; }
			get{ return transform.localEulerAngles; }
		}
		public float eulerRotX
		{
			set{ var v_euler_angles = transform.localEulerAngles;v_euler_angles.x = value;transform.localEulerAngles = v_euler_angles; }
			get{ return transform.localEulerAngles.x; }
		}
		public float eulerRotY
		{
			set{ var v_euler_angles = transform.localEulerAngles;v_euler_angles.y = value;transform.localEulerAngles = v_euler_angles; }
			get{ return transform.localEulerAngles.y; }
		}
		public float eulerRotZ
		{
			set{ var v_euler_angles = transform.localEulerAngles;v_euler_angles.z = value;transform.localEulerAngles = v_euler_angles; }
			get{ return transform.localEulerAngles.z; }
		}
		//---- DstEulerRot ----
		public Vector3 dstEulerRot
		{
			// Setting any rotation target also reseeds m_TmpRot from the current angles,
			// restarting Update's progress counter from here.
			set{ m_DstRot = value; m_TmpRot = eulerRot; }
			get{ return m_DstRot; }
		}
		public float dstEulerRotX
		{
			set{ m_DstRot = eulerRot;m_DstRot.x = value;m_TmpRot.x = eulerRotX; }
			get{ return m_DstRot.x; }
		}
		public float dstEulerRotXOverride
		{
			set{ m_DstRot.x = value;m_TmpRot.x = eulerRotX; }
			get{ return m_DstRot.x; }
		}
		public float dstEulerRotY
		{
			set{ m_DstRot = eulerRot;m_DstRot.y = value;m_TmpRot.y = eulerRotY; }
			get{ return m_DstRot.y; }
		}
		public float dstEulerRotYOverride
		{
			set{ m_DstRot.y = value;m_TmpRot.y = eulerRotY; }
			get{ return m_DstRot.y; }
		}
		public float dstEulerRotZ
		{
			set{ m_DstRot = eulerRot;m_DstRot.z = value;m_TmpRot.z = eulerRotZ; }
			get{ return m_DstRot.z; }
		}
		public float dstEulerRotZOverride
		{
			set{ m_DstRot.z = value;m_TmpRot.z = eulerRotZ; }
			get{ return m_DstRot.z; }
		}
		//---- Speed ----
		public Vector3 speedEulerRot
		{
			set{
				// Speeds are taken modulo 360 with the sign kept, as C# % does: 370 becomes 10,
				// -370 becomes -10, and exactly 360 becomes 0, which leaves the axis idle.
				value.x%=360.0f;
				value.y%=360.0f;
				value.z%=360.0f;
				m_SpeedRot = value; }
			get{ return m_SpeedRot; }
		}
		public float speedEulerRotX
		{
			set{ value%=360.0f;m_SpeedRot = new Vector3(value,0,0); }
			get{ return m_SpeedRot.x; }
		}
		public float speedEulerRotXOverride
		{
			set{ value%=360.0f;m_SpeedRot.x = value; }
			get{ return m_SpeedRot.x; }
		}
		public float speedEulerRotY
		{
			set{ value%=360.0f;m_SpeedRot = new Vector3(0,value,0); }
			get{ return m_SpeedRot.y; }
		}
		public float speedEulerRotYOverride
		{
			set{ value%=360.0f;m_SpeedRot.y = value; }
			get{ return m_SpeedRot.y; }
		}
		public float speedEulerRotZ
		{
			set{ value%=360.0f;m_SpeedRot = new Vector3(0,0,value); }
			get{ return m_SpeedRot.z; }
		}
		public float speedEulerRotZOverride
		{
			set{ value%=360.0f;m_SpeedRot.z = value; }
			get{ return m_SpeedRot.z; }
		}
		//---- Scale ----
		public Vector3 scale
		{
			set{ transform.localScale = value; }
			get{ return transform.localScale; }
		}
		public float scaleF
		{
			// Set-only: writes the same value to all three scale axes.
			set{ transform.localScale = new Vector3(value,value,value); }
		}
		public float scaleX
		{
			set{ var v_scale = transform.localScale;v_scale.x = value;transform.localScale = v_scale; }
			get{ return transform.localScale.x; }
		}
		public float scaleY
		{
			set{ var v_scale = transform.localScale;v_scale.y = value;transform.localScale = v_scale; }
			get{ return transform.localScale.y; }
		}
		public float scaleZ
		{
			set{ var v_scale = transform.localScale;v_scale.z = value;transform.localScale = v_scale; }
			get{ return transform.localScale.z; }
		}
		//---- DstScale ----
		public Vector3 dstScale
		{
			set{ m_DstScale = value; }
			get{ return m_DstScale; }
		}
		public float dstScaleF
		{
			// Unlike dstScaleX, this sets all three target axes and copies nothing from the
			// current scale.
			set{ m_DstScale = new Vector3(value,value,value); }
		}
		public float dstScaleX
		{
			// Like dstPosX, the other axes are targeted at the current scale.
			set{ m_DstScale   = scale;m_DstScale.x = value; }
			get{ return m_DstScale.x; }
		}
		public float dstScaleXOverride
		{
			set{ m_DstScale.x = value; }
			get{ return m_DstScale.x; }
		}
		public float dstScaleY
		{
			set{ m_DstScale   = scale;m_DstScale.y = value; }
			get{ return m_DstScale.y; }
		}
		public float dstScaleYOverride
		{
			set{ m_DstScale.y = value; }
			get{ return m_DstScale.y; }
		}
		public float dstScaleZ
		{
			set{ m_DstScale   = scale;m_DstScale.z = value; }
			get{ return m_DstScale.z; }
		}
		public float dstScaleZOverride
		{
			set{ m_DstScale.z = value; }
			get{ return m_DstScale.z; }
		}
		//---- Speed ----
		public Vector3 speedScale
		{
			set{ m_SpeedScale = value; }
			get{ return m_SpeedScale; }
		}
		public float speedScaleF
		{
			set{ m_SpeedScale = new Vector3(value,value,value); }
		}
		public float speedScaleX
		{
			// As with position, the plain setters zero the other axes' scale speeds.
			set{ m_SpeedScale = new Vector3(value,0,0); }
			get{ return m_SpeedScale.x; }
		}
		public float speedScaleXOverride
		{
			set{ m_SpeedScale.x = value; }
			get{ return m_SpeedScale.x; }
		}
		public float speedScaleY
		{
			set{ m_SpeedScale = new Vector3(0,value,0); }
			get{ return m_SpeedScale.y; }
		}
		public float speedScaleYOverride
		{
			set{ m_SpeedScale.y = value; }
			get{ return m_SpeedScale.y; }
		}
		public float speedScaleZ
		{
			set{ m_SpeedScale = new Vector3(0,0,value); }
			get{ return m_SpeedScale.z; }
		}
		public float speedScaleZOverride
		{
			set{ m_SpeedScale.z = value; }
			get{ return m_SpeedScale.z; }
		}
		//---- isAnimated ----
		public bool isAnimated
		{
			// True while any speed is nonzero or a shake or repeat-scaling phase is active; the
			// pause bit is not consulted, so a paused animation still counts.
			get
			{
				//---- Pos ----
				if (speedPos != Vector3.zero)
					return true;

				//---- Rot ----
				if (speedEulerRot != Vector3.zero)
					return true;

				//---- Scale ----
				if (speedScale != Vector3.zero)
					return true;

				//---- Shake ----
				if (ChkFlag (FLAG_SHAKE))
					return true;

				//---- Repeat Scaling ----
				if (ChkFlag (FLAG_REPEAT_SCALING_TO_DST))
					return true;
				if (ChkFlag (FLAG_REPEAT_SCALING_TO_SRC))
					return true;

				//---- Not Animated ----
				return false;
			}
		}
		#endregion Accessor
	}
}
