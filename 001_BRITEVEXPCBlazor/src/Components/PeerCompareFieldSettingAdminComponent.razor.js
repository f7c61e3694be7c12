// Module of the peer compare field setting admin panel: closes a Bootstrap collapse panel by its id.
export function CollapseById(id) {
    const element = document.getElementById(id);
    if (!element) {
        return;
    }
    if (window.bootstrap && window.bootstrap.Collapse) {
        window.bootstrap.Collapse.getOrCreateInstance(element, { toggle: false }).hide();
    } else {
        element.classList.remove('show');
    }
}
