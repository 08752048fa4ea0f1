/*
 * Rotates its object every frame about its own left, up and forward axes, each only while its flag
 * is on, by speed times frame time degrees per enabled axis.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour{
   [HeaderName("旋转速度")]
   public float mRotateSpeed = 1;

   [HeaderName("旋转X")]
   public bool mRotateX = false;
   [HeaderName("旋转Y")]
   public bool mRotateY = false;
   [HeaderName("旋转Z")]
   public bool mRotateZ = false;
   // Update is called once per frame
   void Update(){
      // Scaling by frame time keeps the turn rate independent of frame rate; a speed of 1 gives
      // one degree per second.
      float dt = Time.deltaTime;
      if(mRotateX){
         transform.Rotate(Vector3.left, dt * mRotateSpeed);
      }
      if(mRotateY){
         transform.Rotate(Vector3.up, dt * mRotateSpeed);
      }
      if(mRotateZ){
         transform.Rotate(Vector3.forward, dt * mRotateSpeed);
      }
   }
}
