using System.Collections;
using UnityEngine;

/// <summary>
/// Moves and turns the body through MovePosition and MoveRotation; other scripts only set input and
/// the climb or descend flags.
/// </summary>
public class CharControls : MonoBehaviour
{
    /*
     * Manipula la fisica del personaje
    */
    private string m_MovementAxisName;
    private string m_TurnAxisName;
    private Rigidbody m_Rigidbody;
    private float m_MovementInputValue;
    private float m_TurnInputValue;
    private float m_OriginalPitch;
    public int m_PlayerNumber = 1;// Que jugador es 
    public float m_Speed = 12f;
    public float m_TurnSpeed = 180f;
    public float m_PitchRange = 0.2f;
    private bool shouldMoveUp;
    private bool shouldMoveDown;
    public bool m_ShouldMoveUp
    {
        set
        {
            shouldMoveUp = value;
        }
    }
    public bool m_ShouldMoveDown
    {
        set
        {
            shouldMoveDown = value;
        }
    }
    public float maxFlightHeight = 11f;//Altura maxima a la que puede volar el personaje
   
    public float mMovementInputValue
    {
        set
        {
            StopCoroutine("fakeMovementResetValue");
            m_MovementInputValue = value;
        }
    }
    public float mTurnInputValue
    {
        set
        {
            StopCoroutine("fakeTurnResetValue");
            m_TurnInputValue = value;
        }
    }
    private void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }
    private void OnEnable()
    {
        //cuando el personaje esta activado la fisica esta activa
        m_Rigidbody.isKinematic = false;
        // Clears input so a re-enabled character does not carry on with old values.
        m_MovementInputValue = 0f;
        m_TurnInputValue = 0f;
    }
    private void OnDisable()
    {
        // Cuando el personaje esta desactivado se desactiva la fisica
        m_Rigidbody.isKinematic = true;
    }
    // Use this for initialization
    void Start()
    {
        m_MovementAxisName = "Vertical" ;
        m_TurnAxisName = "Horizontal" ;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        //Actualiza el movimiento y el rotation del personaje
        Move();
        Turn();
    }
    //Devuelve el valor del eje del mando al 0 lentamente
    public void ResetTurnValue()
    {        
        StopCoroutine("fakeTurnResetValue");
        StartCoroutine("fakeTurnResetValue");
    }
    //Devuelve el valor del eje del mando al 0 al lentamente
    public void ResetMovementValue()
    {
        StopCoroutine("fakeMovementResetValue");
        StartCoroutine("fakeMovementResetValue");        
    }
    //Devuelve el valor del eje del mando al 0 al lentamente en 0.1 segundos
    private IEnumerator fakeTurnResetValue()
    {
        // The start value is kept once, so each step eases from it and not from the value just
        // written.
        float val = m_TurnInputValue;
        float t = 0.0f;
        while (t <= 1f)
        {
            // Dividing by 0.1 makes the fade last a tenth of a second; with a 0.02 s step t grows
            // by 0.2, so about five frames.
            t += Time.deltaTime / 0.1f;
            
            m_TurnInputValue =  Mathf.Lerp(val,0.0f,t);
            yield return null;
        }
        // Lerp clamps t, but this final set makes sure the input ends at exactly zero.
        m_TurnInputValue =  0.0f;
        
    }
    //Devuelve el valor del eje del mando al 0 al lentamente en 0.1 segundos
    private IEnumerator fakeMovementResetValue()
    {
        float val = m_MovementInputValue;
        float t = 0.0f;
        while (t <= 1f)
        {
            t += Time.deltaTime / 0.1f;
            m_MovementInputValue = Mathf.Lerp(val,0.0f,t);
           
            yield return null;
        }
        m_MovementInputValue = 0.0f;

    }
    //Funcion para que la IA meuva el kart
    public void Move(float steerInput, float accelBrakeInput)
    {
        // Only stores input; FixedUpdate applies it.
        mMovementInputValue = accelBrakeInput;
        mTurnInputValue = steerInput;
    }
    private void Move()
    {
        //Adelante y hacia atras
        Vector3 movement = transform.forward * m_MovementInputValue * m_Speed * Time.deltaTime;
        // Arriba mientras haya suelo dentro de la altura maxima de vuelo
        if(Physics.Raycast(transform.position,-Vector3.up,maxFlightHeight) && shouldMoveUp)
        {
            Vector3 movementUp = transform.up*1*m_Speed*Time.deltaTime;
            movement += movementUp;
        }else
        {
            // Once out of range or not asked to climb, the flag is cleared, so climbing stops
            // until it is set again.
            shouldMoveUp = false;
        }
        // Abajo hasta encontrar el suelo
        if(!Physics.Raycast(transform.position,-Vector3.up, 0.2f) && shouldMoveDown)
        {
            
            Vector3 movementDown = transform.up * -1 * m_Speed * Time.deltaTime;
            movement += movementDown;
        } else
        {
            // Descending stops for good once ground lies within 0.2 units below.
            shouldMoveDown = false;
        }
        //actualiza la posicion en la fisica
        m_Rigidbody.MovePosition(m_Rigidbody.position + movement);
    }

    private void Turn()
    {
        //Gira el persoanje solo si esta avanzando o retrocediendo
        if(m_MovementInputValue != 0)
        {
            // Only runs while moving; with input 1 and a 0.02 s step this turns 3.6 degrees.
            float turn = m_TurnInputValue * m_TurnSpeed * Time.deltaTime;
            Quaternion turnRotation = Quaternion.Euler(0f, turn, 0f);
            //actualiza la posicion en la fisica
            m_Rigidbody.MoveRotation(m_Rigidbody.rotation * turnRotation);
        }
        
    }
}
