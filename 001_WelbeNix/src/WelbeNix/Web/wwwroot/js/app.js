// WelbeNix client: the browser functions that the .NET code calls through IJSRuntime.
(function () {
    "use strict";

    // ---------- utils ----------
    let pageLoadingCount = 0;
    const outsideClickHandlers = new Map();

    function escapeHtml(text) {
        const div = document.createElement("div");
        div.textContent = text == null ? "" : String(text);
        return div.innerHTML;
    }

    // Modal with the given buttons; resolves with the value of the button clicked.
    function showDialog(text, buttons) {
        return new Promise(resolve => {
            const holder = document.createElement("div");
            holder.className = "dialog-holder";
            const dialog = document.createElement("div");
            dialog.className = "dialog";
            const message = document.createElement("p");
            message.innerHTML = escapeHtml(text).replace(/\r?\n/g, "<br>");
            dialog.appendChild(message);
            const actions = document.createElement("div");
            actions.className = "dialog-actions";
            buttons.forEach(b => {
                const button = document.createElement("button");
                button.type = "button";
                button.className = "btn " + b.cssClass;
                button.textContent = b.text;
                button.addEventListener("click", () => { holder.remove(); resolve(b.value); });
                actions.appendChild(button);
            });
            dialog.appendChild(actions);
            holder.appendChild(dialog);
            document.body.appendChild(holder);
            actions.querySelector("button:last-child").focus();
        });
    }

    window.utils = {
        showConfirm: text => showDialog(text, [
            { text: "Annuler", value: false, cssClass: "bg-grey" },
            { text: "Confirmer", value: true, cssClass: "bg-orange-light" }]),
        showAlert: text => showDialog(text, [{ text: "OK", value: true, cssClass: "bg-orange-light" }]),
        downloadFile: (fileUrl, fileName) => {
            const a = document.createElement("a");
            a.href = fileUrl;
            a.download = fileName || "";
            a.target = "_blank";
            document.body.appendChild(a);
            a.click();
            a.remove();
        },
        // Calls nest (a page load may run a sign-in that also shows the overlay): a counter keeps it
        // visible until the last caller hides it.
        setPageLoadingState: value => {
            pageLoadingCount = Math.max(0, pageLoadingCount + (value ? 1 : -1));
            document.body.classList.toggle("page-loading", pageLoadingCount > 0);
        },
        removeAllValidationError: () => {
            document.querySelectorAll(".error").forEach(e => e.classList.remove("error"));
        },
        // The field is flagged by the .NET side just before; its class appears on the next render.
        scrollToValidationError: () => {
            setTimeout(() => {
                const element = document.querySelector(".error");
                if (!element) return;
                element.scrollIntoView({ block: "center", behavior: "smooth" });
                const input = element.matches("input, textarea, select") ? element : element.querySelector("input, textarea, select");
                if (input) input.focus({ preventScroll: true });
            }, 50);
        },
        clearFocus: () => { if (document.activeElement) document.activeElement.blur(); },
        selectAll: element => { if (element && element.select) element.select(); },
        setValue: (element, value) => {
            if (!element) return;
            element.value = value;
            element.dispatchEvent(new Event("input", { bubbles: true }));
            element.dispatchEvent(new Event("change", { bubbles: true }));
        },
        copyToClipboard: value => navigator.clipboard.writeText(value),
        setElementToAvailableHeight: () => {
            document.querySelectorAll(".available-height").forEach(e => {
                e.style.height = Math.max(0, window.innerHeight - e.getBoundingClientRect().top) + "px";
            });
        },
        // The element may not exist yet when a component registers: it is looked up at click time.
        outsideClickHandler: (elementId, dotNetObjectReference) => {
            outsideClickHandlers.set(elementId, dotNetObjectReference);
        }
    };

    document.addEventListener("click", event => {
        outsideClickHandlers.forEach((reference, elementId) => {
            const element = document.getElementById(elementId);
            if (!element || element.contains(event.target)) return;
            reference.invokeMethodAsync("InvokeClickOutside", elementId).catch(() => outsideClickHandlers.delete(elementId));
        });
    });

    // ---------- notifications ----------
    const notificationIcons = { Warning: "!", Check: "\u2713", Error: "\u2715" };
    window.notifications = {
        // The message comes with its line feeds already turned into <br>: everything else is escaped.
        show: (messageHtml, title, icon, color) => {
            let holder = document.querySelector(".notifications-holder");
            if (!holder) {
                holder = document.createElement("div");
                holder.className = "notifications-holder";
                document.body.appendChild(holder);
            }
            const notification = document.createElement("div");
            notification.className = "notification notification-" + (color || "OrangeLight") + " notification-" + (icon || "Error");
            notification.setAttribute("role", "alert");
            const message = escapeHtml(messageHtml).replace(/&lt;br\s*\/?&gt;/gi, "<br>");
            notification.innerHTML = "<span class=\"notification-icon\">" + (notificationIcons[icon] || "") + "</span>"
                + "<div><div class=\"notification-title\">" + escapeHtml(title) + "</div><div class=\"notification-message\">" + message + "</div></div>";
            notification.addEventListener("click", () => notification.remove());
            holder.appendChild(notification);
            setTimeout(() => notification.remove(), 8000);
        }
    };

    // ---------- filters (saved in the local storage, per page URI and filter name) ----------
    const filterKey = (uri, name) => "filters|" + uri + "|" + name;
    window.filters = {
        contains: (uri, name) => localStorage.getItem(filterKey(uri, name)) !== null,
        getItem: (uri, name) => localStorage.getItem(filterKey(uri, name)),
        setItem: (uri, name, value) => localStorage.setItem(filterKey(uri, name), value)
    };

    // ---------- tooltips ----------
    window.tooltips = {
        // Places the text above the holder, kept inside the window.
        setPosition: holder => {
            if (!holder) return;
            const text = holder.querySelector(":scope > span");
            if (!text) return;
            const rect = holder.getBoundingClientRect();
            text.style.position = "fixed";
            const width = text.offsetWidth, height = text.offsetHeight;
            let left = rect.left + rect.width / 2 - width / 2;
            left = Math.max(4, Math.min(left, window.innerWidth - width - 4));
            let top = rect.top - height - 6;
            if (top < 4) top = rect.bottom + 6;
            text.style.left = left + "px";
            text.style.top = top + "px";
        }
    };

    // ---------- uploaders ----------
    function downloadUrl(url, fileName) {
        const a = document.createElement("a");
        a.href = url;
        a.download = fileName || "";
        document.body.appendChild(a);
        a.click();
        a.remove();
    }

    window.uploaders = {
        // Opens the file just picked (still only in the browser) under its name.
        downloadNewfile: (inputId, fileName) => {
            const input = document.getElementById(inputId);
            if (!input || !input.files || input.files.length === 0) return;
            const url = URL.createObjectURL(input.files[0]);
            downloadUrl(url, fileName);
            setTimeout(() => URL.revokeObjectURL(url), 60000);
        }
    };

    window.multiuploaders = {
        downloadBase64: (dataUrl, fileName) => downloadUrl(dataUrl, fileName)
    };

    // ---------- multi-line inputs: the text area grows with its text while it has the focus ----------
    function fitHeight(element) {
        if (!element) return;
        element.style.height = "auto";
        element.style.height = element.scrollHeight + "px";
    }

    window.inputmultilines = {
        focus: fitHeight,
        input: fitHeight,
        blur: element => { if (element) element.style.height = ""; }
    };

    // Waits for an element that Blazor renders after the call (the call comes before the first render).
    function waitForElement(find, timeout) {
        return new Promise(resolve => {
            const started = Date.now();
            (function poll() {
                const element = find();
                if (element || Date.now() - started > (timeout || 5000)) resolve(element);
                else setTimeout(poll, 50);
            })();
        });
    }

    // ---------- rich-text editors (CKEditor 5 classic build) ----------
    const editors = new Map();
    window.ckEditors = {
        init: async (textareaId, dotNetObjectReference) => {
            const textarea = await waitForElement(() => document.getElementById(textareaId));
            if (!textarea || editors.has(textareaId) || !window.ClassicEditor) return;
            const editor = await ClassicEditor.create(textarea, { language: "fr" });
            editors.set(textareaId, editor);
            editor.model.document.on("change:data", () => {
                dotNetObjectReference.invokeMethodAsync("EditorDataChangedAsync", editor.getData()).catch(() => { });
            });
        },
        destroy: textareaId => {
            const editor = editors.get(textareaId);
            editors.delete(textareaId);
            if (editor) editor.destroy().catch(() => { });
        }
    };

    // ---------- PDF viewer (pdf.js generic viewer in /js/pdf/web/viewer.html) ----------
    window.pdfViewers = {
        // Opens the PDF in the component's iframe, names its download, and adds a "Fermer" button
        // to the viewer's toolbar that calls back CloseAsync.
        show: async (pdfUrl, pdfUserFileName, dotNetObjectReference) => {
            const iframe = await waitForElement(() => document.querySelector("iframe.pdfviewer-iframe"));
            if (!iframe) return;
            iframe.addEventListener("load", async () => {
                const viewer = iframe.contentWindow;
                const application = viewer && viewer.PDFViewerApplication;
                if (!application) return;
                await application.initializedPromise;
                application.eventBus.on("documentloaded", () => { application._contentDispositionFilename = pdfUserFileName; });
                const toolbar = viewer.document.getElementById("toolbarViewerRight");
                if (toolbar && !viewer.document.getElementById("welbenixClose")) {
                    const close = viewer.document.createElement("button");
                    close.id = "welbenixClose";
                    close.className = "toolbarButton";
                    close.title = "Fermer";
                    close.textContent = "Fermer";
                    close.style.width = "auto";
                    close.style.padding = "0 8px";
                    close.addEventListener("click", () => dotNetObjectReference.invokeMethodAsync("CloseAsync").catch(() => { }));
                    toolbar.prepend(close);
                }
            }, { once: true });
            iframe.src = "/js/pdf/web/viewer.html?file=" + encodeURIComponent(pdfUrl);
        }
    };
})();
