using UnityEngine;
using TrueSync;

/// <summary>
/// Interface for the physics manager classes, tidelies derived from the PhysicsManager class, which represents a phisics engine world.
/// </summary>
public interface IPhysicsManager : IPhysicsManagerBase
{

    /// <summary>
    /// The world gravity.
    /// </summary>
    TSVector Gravity { get ; set ; }

    /// <summary>
    /// Enable or disable speculative contacts, improving the angular velocity calculations.
    /// </summary>
    bool SpeculativeContacts { get ; set ; }

    /// <summary>
    /// The locked time step.
    /// </summary>
    /// result:
    /// The timestep locked.
    FP LockedTimeStep { get; set; }

    /// <summary>
    /// Gets the GameObject associated with a RigidBody.
    /// </summary>
    /// param name="rigidBody":
    /// The rigidBody with the association.
    UnityEngine.GameObject GetGameObject(IBody rigidBody);

    /// <summary>
    /// Gets the layer assigned to a RigidBody.
    /// </summary>
    /// param name="rigidBody":
    /// The rigidBody.
    int GetBodyLayer(IBody rigidBody);

    /// <summary>
    /// Check if the collision is activated between two RigidBodies.
    /// </summary>
    /// param name="rigidBody1":
    /// RigidBody 1.
    /// param name="rigidBody2":
    /// RigidBody 2.
    bool IsCollisionEnabled(IBody rigidBody1, IBody rigidBody2);

    /// <summary>
    /// Adds a Collider.
    /// </summary>
    /// param name="iCollider":
    /// The collider.
    void AddBody(ICollider iCollider);

    /// <summary>
    /// Event called when a body is removed.
    /// </summary>
    /// param name="OnRemoveBody">
    /// The event itself.
    void OnRemoveBody(System.Action<IBody> OnRemoveBody);
}
