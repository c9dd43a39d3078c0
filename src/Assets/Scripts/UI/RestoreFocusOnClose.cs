/*
 * Closes a panel from a button. It hides panelACerrar, clears the static open flag that matches
 * the type chosen in tipoDePanel, and moves UI selection to botonDeRetorno.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RestoreFocusOnClose : MonoBehaviour
{
    public enum TipoDePanel { Ninguno, Opciones, Cofre, LevelUp, Creditos, GameOver }

    [Header("Identificación del Panel")]
    [Tooltip("Si estás en el compendio o menú principal, déjalo en 'Ninguno'")]
    public TipoDePanel tipoDePanel;

    [Header("Configuración de Cierre")]
    public GameObject panelACerrar; 
    public GameObject botonDeRetorno; 

    public void CerrarPanelYDevolverFoco()
    {
        if (panelACerrar != null)
        {
            panelACerrar.SetActive(false);
        }

        // Usamos el estado genérico (no requiere comparación de nombres)
        switch (tipoDePanel)
        {
            case TipoDePanel.Opciones: SettingsMenu.isSettingsOpen = false; break;
            case TipoDePanel.Cofre: ChestUIManager.isChestOpen = false; break;
            case TipoDePanel.LevelUp: LevelUpScrollController.isScrollOpen = false; break;
            case TipoDePanel.Creditos: UIController.isCreditsOpen = false; break;
            case TipoDePanel.GameOver: UIController.isGameOverOpen = false; break;
            case TipoDePanel.Ninguno: break;
        }

        if (botonDeRetorno != null && EventSystem.current != null)
        {
            // Clearing first makes the new selection take effect even if botonDeRetorno was
            // already selected, because EventSystem ignores a request to select the current
            // selection again.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(botonDeRetorno);
        }
    }
}
