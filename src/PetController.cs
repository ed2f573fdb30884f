/*
 * Runs the pet's map behaviour as a chain of coroutines in which each one starts the next and
 * stores it in corutine, so other callers can stop it. play hands off to doCorrespondingJob, which
 * acts on petData.State: it plays or idles for 3 seconds, roams a random number of grid steps, and
 * once energy drops below 1 it requests a path home whose callback starts Walk. Update advances
 * petData every frame. callPet, feed and taps on the pet break into the chain by stopping the
 * stored coroutine or starting play, and isplaying keeps play from being started twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PetController : MonoBehaviour
{
    /// <summary>
    /// Home position; isAtHome compares only x and y with it, so z is ignored.
    /// </summary>
    public Vector3 sourcePostion;
    private PetData petData;
    /// <summary>
    /// Holds only the most recently started coroutine, because every StartCoroutine overwrites it,
    /// so StopCoroutine reaches only that link of the chain.
    /// </summary>
    private Coroutine corutine;
    public Animator directionAnimator;
    /// <summary>
    /// changeAnimations writes to indices 0 and 1, so this array needs at least two entries.
    /// </summary>
    public Animator[] animators;
    /// <summary>
    /// Set when play is started and cleared after the 3-second playing phase; callPet and taps read
    /// it.
    /// </summary>
    private bool isplaying=false;
    /// <summary>
    /// Direction code sent to the Walk animator parameter and to GridMap neighbour lookups;
    /// switchDirection keeps it within 0 to 3.
    /// </summary>
    private int dir = 1;

    public PetData PetdataActual{
        get{return this.petData;}
    }
    /**
     * set the data of the pet and update pet accordingly.
     */ 
    public void setData(PetData _petData, Vector3 _sourcePostion){
        this.petData = _petData;
        this.sourcePostion = _sourcePostion;
        transform.position = sourcePostion;
        // A pet loaded hungry stays at home in the hungry pose; any other pet starts play, which
        // replaces the saved state with IDLE and then PLAYING.
        if(_petData.State==PetState.HUNGRY)
            corutine = StartCoroutine(initialPOstion());
        else{
            isplaying=true;
            corutine = StartCoroutine(play());
        }
    }
    /**
     * Change the position of the home position.
     */ 
    public void changeSourcePostion(Vector3 _sourcePostion){
        // Only a pet standing at the old home is moved; a pet elsewhere keeps going, and its next
        // path request targets the new home.
        if(isAtHome())
            transform.position = _sourcePostion;
        this.sourcePostion = _sourcePostion;
    }

    /**
     * it does the initial work when an user opens the app.
     */ 
    IEnumerator initialPOstion()
    {
        // Faces direction 2, waits a frame, then shows the state; no further coroutine is started,
        // so the pet waits here until fed or called.
        dir = 2;
        this.directionAnimator.SetInteger(SupermallConstants.Walk, dir);
        yield return null;
        changeAnimations();
        yield return null;
    }
    /**
     *  call back methog for the pathfinging algorithm
     */ 
    void OnPathFound(ANodeMap startNode, ANodeMap targetNode ,List<ANodeMap> path, bool success)
    {
        // Passes null as the shelf argument, which PathFound does not read.
        PathFound(startNode,targetNode,null, path, success);
    }
    /**
     * call back methog for the pathfinging algorithm
     */ 
    void PathFound(ANodeMap startNode, ANodeMap targetNode ,ANodeMap shelf, List<ANodeMap> path, bool success)
    {
        if (success)
        {
            // A result is used only while the pet is still RUNNING, so a path that arrives after
            // the state has changed is dropped.
            if(petData.State == PetState.RUNNING){
                // An empty path means the pet already stands on the target, so it is placed home,
                // set IDLE and given a new facing from direction 1.
                if (path.Count == 0)
                {
                    transform.position = sourcePostion;
                    petData.State = PetState.IDLE;
                    changeAnimations();
                    dir = 1;
                    switchDirection();
                }
                else{
                    // Walk ends by calling doCorrespondingJob, which checks whether the pet really
                    // reached home.
                    corutine =  StartCoroutine(Walk(Nodes(path)));
                }
            }
        }else{
                    // When no path is found the pet is placed straight at home instead of walking
                    // there.
                    transform.position = sourcePostion;
                    petData.State = PetState.IDLE;
                    changeAnimations();
                    dir = 1;
                    switchDirection();
        }

    }
    /**
     * feed the pet to add xp and restore its energy level.
     */ 
    public void feed(){
        int xp = PetData.xpToAddAfterFeed;
        HudEffect.Insatnce.addXpEffect( transform.position,xp);
        petData.resetFeedime();
        // Energy is refilled to the amount set for this pet type and stage, so
        // checkPetGoingToBeHungry turns false again.
        petData.EnergyLevel = PetData.getPetEnergyLevelInMinutes(petData.PetType,petData.Stage);
        petData.State = PetState.IDLE;
        if(corutine != null) StopCoroutine(corutine);
        isplaying=true;
        corutine = StartCoroutine(play());

    }
    /**
     * returns the pet position which indicate weather the pet is back to the source position.
     */ 
    public bool isAtHome(){
        Vector2 currentPosition = (Vector2)transform.position;
        Vector2 sorucePos = (Vector2)sourcePostion;
        // Unity's Vector2 equality tolerates tiny float differences, and MoveTowards lands exactly
        // on its target, so an arrived pet compares equal.
        if(currentPosition == sorucePos)
            return true;
        return false;
    }
    /**
     * call the pet as result of this pet will start moving from current position to originla position
     * and pet will stop whatever job it was doing and go to the home.
     */ 
    public void callPet(){
          //Pet is not at home
        if(corutine != null && !isAtHome() && petData.State!=PetState.RUNNING){
                StopCoroutine(corutine);
                // RUNNING is set before the request so that PathFound accepts the result.
                petData.State = PetState.RUNNING;
                PathRequestManagerMap.RequestPath("Dog",transform.position,sourcePostion,OnPathFound);
                
        }//pet is at home
        else if(isAtHome() && !checkPetGoingToBeHungry() && !isplaying){
            // At home with energy of 1 or more and not already playing: start play.
            isplaying = true;
            corutine =  StartCoroutine(play());
        }//go to hunger cycle as it reaches to home and pet is going to be hungry
        else if(isAtHome() && checkPetGoingToBeHungry()){
            // At home with energy below 1: the pet stops in the hungry pose until fed.
            this.petData.State = PetState.HUNGRY;
            changeAnimations();
        }else if((!isAtHome() && petData.State == PetState.HUNGRY)){
            // Reached only when the pet is away and HUNGRY but the first branch was skipped
            // because corutine was still null, so the pet is placed home at once.
            transform.position = sourcePostion;
            petData.State = PetState.IDLE;
            changeAnimations();
            dir = 1;
            switchDirection();
        }// resume the playing job
        else if(isAtHome() && petData.State == PetState.IDLE && isplaying == true && corutine != null){
            // Restarts play from its first frame when the pet is at home, IDLE and marked as
            // playing.
            StopCoroutine(corutine);
            isplaying=true;
            corutine =  StartCoroutine(play());
        }
        
    }
    /**
     * change the animation state of pet accordning to the state of the pet.
     */ 
    public void changeAnimations(){
            // Both animators get the numeric value of the PetState enum, so the order of the enum
            // values must match the animator states.
            animators[0].SetInteger(SupermallConstants.State, (int)this.petData.State);
            animators[1].SetInteger(SupermallConstants.State, (int)this.petData.State);
    }

    /**
     * update the pet data when it needs to update.
     */ 
    public  void Update()
    {
        if(petData!=null){
            petData.update();
                // The hungry animation is applied again on every frame for as long as the pet
                // stays hungry.
                if(petData.State == PetState.HUNGRY){
                    changeAnimations();
                }
        }
       
    }
    /**
     * transform the node to node.positions
     */ 
    List<Vector3> Nodes(List<ANodeMap> node){
        // Keeps the path order, so the first node becomes Walk's first target.
        List<Vector3> path = new List<Vector3>();
        for(int i=0; i<node.Count ; i++){
            ANodeMap nodeMap = node[i];
            path.Add(nodeMap.position);
        }
        return path;
    }
    /**
     * switch the direction between the left and right or up and sown.
     */ 
    public void switchDirection(){
        List<int> qd = new List<int>();
        // Each direction maps to two candidates: 1 gives 0 or 2, 2 gives 1 or 3, 3 gives 1 or 2,
        // and any other value gives 3 or 1.
        if(dir == 1){
            qd.Add(0);
            qd.Add(2);
        }else if(dir == 2){
            qd.Add(1);
            qd.Add(3);
        }else if(dir == 3){
            qd.Add(1);
            qd.Add(2);
        }else{
            qd.Add(3);
            qd.Add(1);
        }
        // The integer Random.Range excludes its upper bound, so each of the two candidates has an
        // equal chance.
        dir = qd[UnityEngine.Random.Range(0,qd.Count)];
    }

    /**
     * check weather the pet is going to be hungry within the timer
     */ 
    public bool checkPetGoingToBeHungry(){
        // An energy of 0.5 counts as hungry, while exactly 1 does not.
        if(petData.EnergyLevel<1f)
            return true;
        return false;         
    }

    /** 
     * chheck weather the pet can roam or not
    */
    bool canRoam(){
        ANodeMap node = GridMap.Instance.NodeFromWorldPointToIsoPoint(transform.position);
        // The pet can roam only if the grid offers at least one neighbour in the current
        // direction.
        List<ANodeMap> nodes = GridMap.GetNeighboursByPriority(node,dir);
        if(nodes.Count >0 )
            return true;
        return false;
    }
    /**
     * roam in randomly ana amound.
     */ 
    IEnumerator roaming(){
        switchDirection();
        // The integer Random.Range gives 7 to 13 steps.
        int random = UnityEngine.Random.Range(7,14);
        int i=0;
        if(!canRoam()){
                // This part runs before StartCoroutine returns, so corutine still holds the
                // coroutine that started roaming.
                if(corutine != null)StopCoroutine(corutine);
    			petData.State = PetState.IDLE;
                changeAnimations();
                dir = 1;
                switchDirection();
                // After this one-frame wait, execution continues into the step loop with the newly
                // picked direction, and it breaks at once if there is still no neighbour.
                yield return null;
        }
        while(i<random){

            ANodeMap currentNode = GridMap.Instance.NodeFromWorldPointToIsoPoint(transform.position);
            List<ANodeMap> nodes = GridMap.GetNeighboursByPriority(currentNode,dir);
            ANodeMap nextNodeToWalk = null;
            // Each step starts again from the node under the pet and takes the first neighbour in
            // priority order.
            if(nodes.Count >0)
                nextNodeToWalk = nodes[0];
            else
                break;

            while(true){

                // Scaling by deltaTime makes the pet speed a per-second rate that does not depend
                // on the frame rate.
                float speed = SupermallConstants.getPetSpeed(petData.PetType) * UnityEngine.Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position,nextNodeToWalk.position,speed);
                dir = GetDirectionInQueue(transform.position,nextNodeToWalk.position);
                directionAnimator.SetInteger(SupermallConstants.Walk, dir);
                changeAnimations();
                Vector2 pos = (Vector2)transform.position;
                Vector2 pathPos = (Vector2)nextNodeToWalk.position;
                float dis = Vector2.Distance(pos, pathPos);
                // A step counts only when the pet lands exactly on the node, which MoveTowards
                // guarantees because it never overshoots.
                if(pos == pathPos){
                    i++;
                    break;
                }
                yield return null;
            }
            // Roaming stops once the step count is reached or energy falls below 1. A hungry pet
            // therefore takes one step and then goes IDLE, and the IDLE case sends it home.
            if(i>=random || checkPetGoingToBeHungry() || nodes.Count == 0){
                petData.State = PetState.IDLE;
                StopCoroutine(corutine);
                break;
            }
        }
        petData.State = PetState.IDLE;
        // Handing off in IDLE means the pet idles for 3 seconds and then roams again, or runs home
        // when hungry.
        corutine = StartCoroutine(doCorrespondingJob());
        yield return null;
    }
    /**
     * Walk the pet if the state is a running state which will pet to go back at home
     */ 
    IEnumerator Walk(List<Vector3> path){
        // i indexes the next waypoint; with 3 waypoints it goes 0, 1, 2, 3, and the loop exits at
        // 3.
        int i = 0;
        bool error = false;
        if(path.Count > 0 ){
                while(true){
                    float speed = SupermallConstants.getPetRunSpeed(petData.PetType) * UnityEngine.Time.deltaTime;
                    transform.position = Vector3.MoveTowards(transform.position,path[i],speed);
                    Vector2 pos = (Vector2)transform.position;
                    Vector2 pathPos = (Vector2)path[i];
                    float dis = Vector2.Distance(pos, pathPos);
                    if(pos == pathPos){
                        i++;
                    }
                    if(i<path.Count){
                        // The facing is updated only while a waypoint remains, so the index never
                        // runs past the list.
                        dir = GetDirectionInQueue(transform.position,path[i]);
                        directionAnimator.SetInteger(SupermallConstants.Walk, dir);
                        changeAnimations();
                    }
                    if(i == path.Count){
                        break;
                    }
                        yield return null;
                    }
            
        }
        changeAnimations();
        // The state is still RUNNING here, so the RUNNING case checks whether the pet really
        // reached home.
        corutine = StartCoroutine(doCorrespondingJob());
    }
    /**
     * intimate pet after reaching to home.
     */ 
    IEnumerator doCorrespondingJob(){
        switch(petData.State){
            case PetState.RUNNING:
                    Vector2 pos = (Vector2)transform.position;
                    Vector2 pathPos = (Vector2)sourcePostion;
                    // When the pet is home it faces direction 2, waits a frame and goes IDLE, and
                    // the chain ends there. When it is not home, a new path is requested.
                    if(pos == pathPos){
                        float timeRequire = Time.time + 3.0f;
                        dir = 2;
                        directionAnimator.SetInteger(SupermallConstants.Walk, dir);
                        yield return null;
                        petData.State = PetState.IDLE;
                        changeAnimations();
                    }else{
                        petData.State = PetState.RUNNING;
    					if(corutine != null) StopCoroutine(corutine);
    					PathRequestManagerMap.RequestPath("Dog",transform.position,sourcePostion,OnPathFound);
                    }
                break;
            case PetState.PLAYING:
                // The pet plays for 3 seconds. It goes hungry only if it is at home; a hungry pet
                // away from home roams and is sent home by the check in roaming.
                float timeRequirePetStatePlaying = Time.time + 3.0f;
                changeAnimations();
                while(true){
                    if(Time.time >= timeRequirePetStatePlaying){
                        break;
                    }
                    yield return null;
                }
            isplaying=false;
            if(isAtHome() && checkPetGoingToBeHungry()){
                petData.State = PetState.HUNGRY;
                changeAnimations();
            }
        	else{
    			petData.State = PetState.WALKING;
                corutine = StartCoroutine(roaming());
    		}
            break;
            case PetState.IDLE:
                changeAnimations();
                // A hungry pet that goes idle immediately requests a path home; any other pet
                // idles for 3 seconds and then roams again.
                if(checkPetGoingToBeHungry()){
                    petData.State = PetState.RUNNING;
                    if(corutine != null) StopCoroutine(corutine);
					PathRequestManagerMap.RequestPath("Dog",transform.position,sourcePostion,OnPathFound);
                }else{
                	float timeRequireIdle = Time.time + 3.0f;
                    changeAnimations();
                    while(true){
                        if(Time.time >= timeRequireIdle){
                            break;
                        }
                        yield return null;
                    }
                    petData.State = PetState.WALKING;
					corutine = StartCoroutine(roaming());
                }
            break;
            case PetState.WALKING:
                // The pet pauses as IDLE for 3 seconds and then roams again.
                petData.State = PetState.IDLE;
                float timeRequireWal = Time.time + 3.0f;
                changeAnimations();
                while(true){
                    if(Time.time >= timeRequireWal){
                        break;
                    }
                    yield return null;
                }
                corutine = StartCoroutine(roaming());
            break;
            case PetState.HUNGRY:
            // Nothing follows, so the chain stops until feed or callPet starts it again.
            break;

        }

        yield return null;
    }
    /**
     * get the direction in the qeueue to avoid the backword direction movement and pick up the front direction.
     */ 
    public int GetDirectionInQueue(Vector2 currentPos , Vector2 nextPos){
        // Callers store the result back into dir, so the previous direction carries over to the
        // next waypoint.
        int dir2 =  GridMap.Instance.GetDirectionWithPrevDirection(currentPos,nextPos,dir);
        return dir2;
        
    }

    /**
     * check it for the user clicks on pet on a map.
     */ 
    public void OnMouseUpAsButton(){
        // Taps count only on the map scene.
        if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)){
            if(petData!=null){
                // Of the states used in this file, only WALKING passes this check, so a tap
                // interrupts roaming and starts play.
                if(!isplaying && corutine != null && petData.State!=PetState.PLAYING && petData.State!=PetState.IDLE && petData.State!= PetState.RUNNING && petData.State!=PetState.HUNGRY){
                // DOG plays the dog sound; every other pet type plays the cat sound.
                if(this.PetdataActual.PetType == Pet.DOG)
                    SoundManager.Play(SOUND.DOG_SOUND);
                else
                    SoundManager.Play(SOUND.CAT_SOUND);
                    if(corutine != null){
                        StopCoroutine(corutine);
                    }
                     isplaying = true;
                    corutine= StartCoroutine(play());
                }
            }
        }
    }

    /**
     * make thepet play in some amond of time;
     */ 
    IEnumerator play(){
            dir = 1;
            this.directionAnimator.SetInteger(SupermallConstants.Walk, dir);
            // The pet shows the IDLE animation for one frame facing direction 1, then becomes
            // PLAYING, and doCorrespondingJob runs the 3-second play.
            petData.State = PetState.IDLE;
            changeAnimations();
            yield return null;
                petData.State = PetState.PLAYING;
                corutine = StartCoroutine(doCorrespondingJob());
            
    }
}
