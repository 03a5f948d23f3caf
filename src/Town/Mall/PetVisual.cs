/*
 * Renders a pet's head, body and face from the PetSVGs of its type, and moves its attach points by
 * that asset's offsets while playing. SetFace drives a loop of timed faces. A face given a
 * duration reverts to Normal afterwards, and a Normal face schedules a short blink 2 to 4 s later.
 * Sleep is shown by a Sleeping face while isSleeping is set, which lowers the head and may start
 * the sleep particle. Any other face raises the head and, if the pet is still asleep, brings the
 * Sleeping face back after 1.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;
using SVGImporter;


namespace DRATEREX.Town.Mall
{
	public class PetVisual : MonoBehaviour
	{
		[SerializeField] private ItemPetType petType;
		[SerializeField] private ItemPetFaceType faceType;


		[SerializeField] private SVGRenderer head;
		[SerializeField] private SVGRenderer body;
		[SerializeField] private SVGRenderer face;

		[SerializeField] private Transform hatAttachPointTransform;
		[SerializeField] private Transform glassAttachPointTransform;
		[SerializeField] private Transform neckAttachPointTransform;
		[SerializeField] private Transform mouthAttachPointTransform;
		[SerializeField] private Transform poopAttachPointTransform;

		[SerializeField] private Transform headTransform;
		[SerializeField] private EffectController sleepParticle;

		/// <summary>
		/// Pending timed face change, either a revert to Normal or the next blink. Each SetFace
		/// call replaces it.
		/// </summary>
		private System.Collections.IEnumerator faceInvoke;
		/// <summary>
		/// Pending return to the Sleeping face, scheduled when a sleeping pet shows another face.
		/// </summary>
		private System.Collections.IEnumerator sleepInvoke;

		private bool isSleeping;

		public bool IsSleeping
		{
			get
			{
				return isSleeping;
			}
		}

		private Coroutine eatSequence;


		/// <summary>
		/// Local head Y positions while awake and while asleep.
		/// </summary>
		static float awakeHeadPos = 1.03f;
		static float sleepHeadPos = 0.2f;

		private void OnValidate()
		{
			if (PetVisualManager.Instance != null)
			{
				SetBodyParts();
			}
		}

		public void Initialize()
		{
			SetBodyParts();

			SetFace(ItemPetFaceType.Normal);
		}

		public void SetAnimalType(ItemPetType newType)
		{
			petType = newType;
			SetBodyParts();
		}

		public ItemPetType GetPetType()
		{
			return petType;
		}

		public ItemPetFaceType GetPetFaceType()
		{
			return faceType;
		}

		public void SetFace(ItemPetFaceType newFaceType, float time = 0)
		{
			PetSVGs petSVGs = PetVisualManager.GetSVG(petType);
			faceType = newFaceType;

			face.vectorGraphics = petSVGs.GetFace(faceType);

			// Timers and sleep handling run only in play mode. In the editor only the graphics
			// change.
			if (Application.isPlaying)
			{
				this.StopIEnumerator(faceInvoke);

				if (time > 0)
				{
					// A timed face reverts to Normal, and that Normal face then schedules the next
					// blink.
					faceInvoke = this.Invoke(() => SetFace(ItemPetFaceType.Normal), time);
				}
				else
				{
					faceInvoke = this.Invoke(() => Blink(), UnityEngine.Random.Range(2f, 4f));
				}

				// The next blink was already scheduled above, and PlaySleepAnimation cancels it,
				// so a sleeping pet does not blink.
				if (newFaceType == ItemPetFaceType.Sleeping && isSleeping)
				{
					PlaySleepAnimation();
				}
				else
				{
					StopSleepAnimation();
				}
			}

		}

		/// <summary>
		/// Any pending return to sleep is stopped first. SetFace then either plays or stops the
		/// sleep animation based on the new flag.
		/// </summary>
		public void ToggleSleep(bool sleep)
		{
			isSleeping = sleep;

			if (sleepInvoke != null)
			{
				this.StopIEnumerator(sleepInvoke);
			}

			SetFace(sleep ? ItemPetFaceType.Sleeping : ItemPetFaceType.Normal);
		}

		private bool canShowParticle = true;
		/// <summary>
		/// The flag is remembered so that a later PlaySleepAnimation respects it. The particle
		/// plays now only if the pet is already asleep.
		/// </summary>
		public void ToggleParticle(bool on)
		{
			canShowParticle = on;
			
			if (on && isSleeping)
			{
				sleepParticle.Play();
			}
			else
			{
				sleepParticle.Stop();
			}
		}

		public void PlayEatAnimation()
		{
			StopEatAnimation();
			eatSequence = StartCoroutine(EatFacialSequence());
		}

		public void ToggleHatVisual(bool on)
		{
			hatAttachPointTransform.gameObject.SetActive(on);
		}

		private void StopEatAnimation()
		{
			if (eatSequence != null)
			{
				StopCoroutine(eatSequence);
			}
		}

		private void PlaySleepAnimation()
		{
			Vector3 headPos = headTransform.localPosition;
			headPos.y = sleepHeadPos;
			headTransform.localPosition = headPos;

			if (canShowParticle)
			{
				sleepParticle.Play(.5f);
			}

			StopEatAnimation();
			this.StopIEnumerator(faceInvoke);
		}

		private void StopSleepAnimation()
		{
			Vector3 headPos = headTransform.localPosition;
			headPos.y = awakeHeadPos;
			headTransform.localPosition = headPos;

			sleepParticle.Stop();
			if (sleepInvoke != null)
			{
				this.StopIEnumerator(sleepInvoke);
				sleepInvoke = null;
			}

			// A sleeping pet shown a different face, such as a happy face while brushed, goes back
			// to the Sleeping face 1.5 s later.
			if (isSleeping && sleepInvoke == null)
			{
				sleepInvoke = this.Invoke(() => SetFace(ItemPetFaceType.Sleeping), 1.5f);
			}
		}

		/// <summary>
		/// A blink is a Sleeping face held for 0.2 s. It is skipped unless the face is Normal.
		/// </summary>
		private void Blink()
		{
			if (faceType == ItemPetFaceType.Normal)
			{
				SetFace(ItemPetFaceType.Sleeping, 0.2f);
			}
		}

		private void SetBodyParts()
		{
			PetSVGs petSVGs = PetVisualManager.GetSVG(petType);
			head.vectorGraphics = petSVGs.GetBodyPart(ItemPetBodyPart.Head);
			body.vectorGraphics = petSVGs.GetBodyPart(ItemPetBodyPart.Body);

			// Attach point offsets are applied only while playing. Only the X and Z of the hat,
			// glasses, neck and mouth points are kept, while the poop point is replaced entirely.
			if (Application.isPlaying)
			{
				hatAttachPointTransform.localPosition =
					hatAttachPointTransform.localPosition.CopyChangeY(petSVGs.HatOffset);
				glassAttachPointTransform.localPosition =
					glassAttachPointTransform.localPosition.CopyChangeY(petSVGs.GlassesOffset);
				neckAttachPointTransform.localPosition =
					neckAttachPointTransform.localPosition.CopyChangeY(petSVGs.NeckOffset);
				mouthAttachPointTransform.localPosition =
					mouthAttachPointTransform.localPosition.CopyChangeY(petSVGs.MouthOffset);
				poopAttachPointTransform.localPosition = petSVGs.PoopHoleOffset;
			}

			// Reapplies the current face so it uses the new type's SVGs.
			SetFace(faceType);
		}

		/// <summary>
		/// Alternates Happy and Normal faces every 0.1 s, five times each, so the sequence lasts
		/// about one second.
		/// </summary>
		private IEnumerator EatFacialSequence()
		{
			for (int i = 0; i < 5; i++)
			{
				SetFace(ItemPetFaceType.Happy, 0.1f);
				yield return new WaitForSeconds(0.1f);
				SetFace(ItemPetFaceType.Normal, 0.1f);
				yield return new WaitForSeconds(0.1f);
			}
			yield return null;
		}
	}
}
