/*
 * Forwards the sled body's trigger and solid contacts with LugeBank objects to Luge: setCollision
 * on enter, exitCollision on exit. Both kinds of contact share these calls, and Luge's side check
 * stops a repeated entry from adding a second penalty.
 */
using UnityEngine;

public class LugeBody: MonoBehaviour {
  public Luge luge;

  void OnTriggerEnter2D (Collider2D coll){
    LugeBank bank = coll.transform.GetComponent<LugeBank>();
    if(bank){
      luge.setCollision(bank);
    }
  }

  void OnTriggerExit2D (Collider2D coll){
    LugeBank bank = coll.transform.GetComponent<LugeBank>();
    if(bank){
      luge.exitCollision();
    }
  }

  void OnCollisionEnter2D (Collision2D coll){
    LugeBank bank = coll.transform.GetComponent<LugeBank>();
    if(bank){
      luge.setCollision(bank);
    }
  }

  void OnCollisionExit2D (Collision2D coll){
    LugeBank bank = coll.transform.GetComponent<LugeBank>();
    if(bank){
      luge.exitCollision();
    }
  }
}
