/*
 * A flying reward icon. MoveToPosition stores the target and plays a pop-out arc near the spawn
 * point. StartMoveToPosition later shrinks the icon, flies it to that stored target and destroys
 * it. Separately, Update destroys the icon once it has lived more than 10 seconds, even if it was
 * never released.
 */
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class TipIcon : MonoBehaviour{
   protected float moveTicked = 0;
   protected Vector3 targetPosition;

   void Update(){
      moveTicked += Time.deltaTime;
      if(moveTicked > 10){
         Destroy(gameObject);
      }
   }

   public void MoveToPosition(Vector3 position){
      targetPosition = position;
      // Starts at zero scale so the sequence grows it to 1.3 and then settles it at 1.1.
      transform.localScale = new Vector3(0, 0, 0);
      var oldPos = transform.position;
      // The middle point lands within 130 units left or right and up to 60 above the spawn point.
      // The top point sits a further 20 to 80 above the middle point.
      Vector3 middlePos = new Vector3(oldPos.x + Random.Range(0f, 260f) - 130f, oldPos.y + Random.Range(0f, 60f), oldPos.z);
      Vector3 topPos = new Vector3(middlePos.x, middlePos.y + 20 + Random.Range(0f, 60f), middlePos.z);

      DOTween.Sequence()
         .Append(transform.DOMove(oldPos, 0.01f).SetEase(Ease.OutExpo))
         .Join(transform.DOMove(topPos, 0.2f).SetEase(Ease.InOutSine))
         .Join(transform.DOScale(new Vector3(1.3f, 1.3f, 1), 0.2f).SetEase(Ease.InOutSine))
         .Append(transform.DOMove(middlePos, 0.2f).SetEase(Ease.InOutSine))
         .Join(transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.1f).SetEase(Ease.InOutSine))
         ;

   }

   public void StartMoveToPosition(){
      DOTween.Sequence()
         .SetDelay(0.2f+Random.Range(0.2f,0.3f))
         .Append(transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.5f).SetEase(Ease.OutExpo))
         .Join(transform.DOMove(targetPosition, 0.75f).SetEase(Ease.InOutSine))
         .OnComplete(()=>{ Destroy(gameObject); });
   }
}
